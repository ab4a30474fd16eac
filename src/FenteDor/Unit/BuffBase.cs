/*
 * Base of the buffs BuffHelp creates by effect name. Init ties the buff to its effect and to the
 * character object whose instance id the buff's events carry; BuffManager calls OnActive when the
 * buff starts and OnDie when it is removed.
 */
using UnityEngine;

namespace FenteDor.Unit
{
    public class BuffBase
    {
        public Affix.EffectType type;
        protected int charSelfID;

        public virtual void Init(Affix af, GameObject o)
        {
            type = af.effectType;
            charSelfID = o.GetInstanceID();
        }

        public virtual void OnActive()
        {
        }

        public virtual void OnDie()
        {
        }
    }
}
