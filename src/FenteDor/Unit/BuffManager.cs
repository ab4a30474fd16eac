/*
 * Keeps the buffs active on a character. AddBuff creates the buff for an affix through BuffHelp,
 * inits it with this object and starts it; an affix marked IsOnlyOne keeps the buff already
 * running when keepOld is set and replaces it otherwise. RemoveBuff ends every buff of a type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenteDor.Unit
{
    public class BuffManager : MonoBehaviour
    {
        private List<BuffBase> mBuffs = new List<BuffBase>();

        // pos is where the caller wants the buff shown; nothing is drawn here.
        public void AddBuff(Affix affix, Vector3 pos)
        {
            if (affix.IsOnlyOne && CheckHasSuchBuff(affix.effectType))
            {
                if (affix.keepOld) return;
                RemoveBuff(affix.effectType);
            }
            BuffBase buff = BuffHelp.instance.CreateBuffInstance(affix);
            buff.Init(affix, gameObject);
            mBuffs.Add(buff);
            buff.OnActive();
        }

        public void RemoveBuff(Affix.EffectType type)
        {
            for (int i = mBuffs.Count - 1; i >= 0; --i)
            {
                if (mBuffs[i].type == type)
                {
                    BuffBase buff = mBuffs[i];
                    mBuffs.RemoveAt(i);
                    buff.OnDie();
                }
            }
        }

        public bool CheckHasSuchBuff(Affix.EffectType type)
        {
            return mBuffs.Exists(b => b.type == type);
        }
    }
}
