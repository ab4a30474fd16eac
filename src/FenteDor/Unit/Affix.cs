/*
 * Serializable buff description: which effect, who it targets, how long it lasts and the objects
 * used to show it.
 */
using System;
using UnityEngine;

namespace FenteDor.Unit
{
    [Serializable]
    public class Affix
    {
        /// <summary>
        /// Each member's name is looked up as a class in FenteDor.Unit by BuffHelp, as Stunned is.
        /// </summary>
        public enum EffectType
        {
            None,
            //眩晕
            Stunned
        }

        public EffectType effectType;

        public GameObject UnitTheme;

        public enum TargetType
        {
            Self,
            Pet,
            Enemy
        }

        public Vector3 themePos = Vector3.zero;
        public TargetType target;
        public float duration = 10f;
        public bool IsOnlyOne = false;
        public GameObject fireParticle;
        public bool keepOld = false;
        public GameObject buffParticle;

    }
}
