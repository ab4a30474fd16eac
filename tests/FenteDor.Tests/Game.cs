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

        /// <summary>Starts the game and takes the login menu's start button into the hall's lobby.</summary>
        public static void StartIntoTheLobby()
        {
            Start();
            StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
            MonoSingleton<FenteDor.UI.UIManager>.Instance.GetObj(FenteDor.UI.UIManager.UIType.UI_Login).transform.GetChild(0).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            StepUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level_Lobby");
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
