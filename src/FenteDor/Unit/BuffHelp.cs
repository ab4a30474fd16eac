/*
 * Provides a lazily found or created scene singleton that turns an Affix's effect type into a new
 * buff object by matching the enum name to a class name.
 */
using System;
using UnityEngine;

namespace FenteDor.Unit
{
    public class BuffHelp: MonoBehaviour
    {
        private static BuffHelp _instance;
        public static BuffHelp instance
        {
            get {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<BuffHelp>();
                    if (_instance == null)
                    {   // Need to create a new GameObject to attach the singleton to.
                        var singletonObject = new GameObject("Buff help");
                        _instance = singletonObject.AddComponent<BuffHelp>();                        
                    }                    
                }
                return _instance;
            }
        }

        public Type GetBuffInstance(Affix.EffectType type) {
            // The name has no assembly part, so Type.GetType searches only the calling assembly
            // and the core library.
            return Type.GetType("FenteDor.Unit." + type.ToString());
        }
        
        public BuffBase CreateBuffInstance(Affix affix)
        {
            Type BuffType = GetBuffInstance(affix.effectType);
            // Uses the parameterless constructor; the buff comes back without Init having been
            // called.
            BuffBase buff  = (BuffBase)Activator.CreateInstance(BuffType);
            return buff;
        }
    }
}
