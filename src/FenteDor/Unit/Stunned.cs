/*
 * Stun buff that switches the owning character's animation to stunned and back through events
 * keyed by charSelfID.
 */
using DG.Tweening;
using UnityEngine;

namespace FenteDor.Unit
{
    public class Stunned : BuffBase
    {
        public override void Init(Affix af,GameObject o)
        {
            base.Init(af,o);
            type = Affix.EffectType.Stunned;
        }
        
        public override void OnActive()
        {
            EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeStunk, charSelfID);
        }

        public override void OnDie()
        {
            EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeStunkCancel, charSelfID);
            base.OnDie();
        }
    }
}
