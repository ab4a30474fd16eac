using System;
using System.Reflection;
using UnityEngine;

namespace FenteDor.Tests
{
    // Starts the game as a new process would: the game's singletons live for the whole process,
    // so each start forgets them before the stand-in host builds the first scene again.
    static class Game
    {
        public static void Start()
        {
            const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
            foreach (Type type in typeof(Main).Assembly.GetTypes())
            {
                if (type.IsAbstract || type.IsGenericTypeDefinition || type.GetConstructor(Type.EmptyTypes) == null) continue;
                foreach (Type holder in new[] { typeof(Singleton<>), typeof(MonoSingleton<>), typeof(UnitySingleton<>) })
                {
                    try { holder.MakeGenericType(type).GetField(holder == typeof(UnitySingleton<>) ? "_Instance" : "_instance", statics)?.SetValue(null, null); }
                    catch (ArgumentException) { }
                }
            }
            Engine.Reset();
            FirstScene.Build();
        }

        public static void StepUntil(Func<bool> done)
        {
            for (int i = 0; i < 1000 && !done(); i++)
            {
                Engine.Step();
                System.Threading.Thread.Sleep(2);
            }
        }
    }
}
