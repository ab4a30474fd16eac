/*
 * Builds a lookup of inspector-assigned buffs by effect type when Start runs.
 */
using System.Collections.Generic;
using FenteDor.Unit;
using UnityEngine;

namespace FenteDor
{
    public class BuffDataEditor : MonoBehaviour
    {
        //buff管理类
        public Affix[] buffs;

        //给引擎编辑器类与 代码类作转换的词典
        [HideInInspector]
        public Dictionary<Affix.EffectType, Affix> mAffixDics = new Dictionary<Affix.EffectType, Affix>();

        // Use this for initialization
        public void Start()
        {
            for (var i = 0; i < buffs.Length; i++)
            {
                // For duplicate effect types, the first entry in the array wins and later ones are
                // skipped.
                if (!mAffixDics.ContainsKey(buffs[i].effectType))
                    mAffixDics.Add(buffs[i].effectType, buffs[i]);
            }
        }
    }
}
