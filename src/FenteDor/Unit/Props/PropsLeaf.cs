/*
 * Makes the character holding this item invincible after the item has stayed almost still for half
 * a second. The flag is cleared when the item moves, is dropped or changes holder, or when the
 * holder is itself caught. Each Update compares the position with the last frame and adds up the
 * still time. mCharacter remembers which character got the flag so it can be cleared later.
 */
using UnityEngine;
using FenteDor.Unit;
using FenteDor.Unit.Character;

namespace FenteDor.Unit.Props
{
    public class PropsLeaf : PropsBase
    {
        /// <summary>
        /// 大于0.5秒的静止无敌
        /// </summary>
        float mWaitTime = 0;

        /// <summary>
        /// Keeps the effect and sound from firing again on each frame while invincibility lasts.
        /// </summary>
        bool mInvincible = false;

        GameObject mAnimationEffect;

        private CharacterBase mCharacter;


        /// <summary>
        /// Position at the last held frame; it is updated on every frame while held.
        /// </summary>
        Vector3 mLastFramePos;

        protected override void Awake()
        {
            base.Awake();
            mAnimationEffect = transform.Find("Render/PuEffect").gameObject;
        }


        void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
            mAnimationEffect.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 5006;
        }


        protected override void Update()
        {
            base.Update();
            GoInvincible();
        }



        /// <summary>
        /// 无敌逻辑
        /// </summary>
        private void GoInvincible()
        {
            // When dropped, the timer is reset and the remembered character's flag is cleared.
            if (!mUnitControl.IsBeCatch)
            {
                mWaitTime = 0;
                mInvincible = false;
                if (mCharacter != null)
                {
                    mCharacter.invincibel = false;
                    mCharacter = null;
                }
                return;
            }
            // When the holder changes, the old holder's flag is cleared before the new one is
            // remembered.
            if (mCharacter != null && this.GetComponentInParent<CharacterBase>() != mCharacter)
            {
                mCharacter.invincibel = false;
                mWaitTime = 0;
            }
            mCharacter = this.GetComponentInParent<CharacterBase>();
            Vector3 normalPost = transform.position;
            var deltaX = Mathf.Abs(normalPost.x - mLastFramePos.x);
            var deltaY = Mathf.Abs(normalPost.y - mLastFramePos.y);
            mLastFramePos = transform.position;
            // Still means both axes moved less than 0.05 this frame. A move of 0.02 in x and 0.01
            // in y counts as still; 0.06 in x resets the timer.
            if (deltaX < 0.05f && deltaY < 0.05f)
            {
                mWaitTime += Time.deltaTime;
                // At 60 fps, about thirty still frames reach 0.5 seconds and turn invincibility on
                // once.
                if (mWaitTime >= 0.5f && !mInvincible)
                {
                    mInvincible = true;
                    mWaitTime = 0;
                    mAnimationEffect.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    mCharacter.invincibel = true;
                    mUnitControl.playAudio(PropsAudioType.Snd_huanxiongyanwu);
                }

                // This runs after the trigger, so a holder who is being carried loses the flag in
                // the same frame.
                if (mCharacter.GetComponent<UnitMoveCharacter>().IsBeCatch)
                {
                    mWaitTime = 0;
                    mInvincible = false;
                    mCharacter.invincibel = false;
                }

            }
            else
            {
                mWaitTime = 0;
                mInvincible = false;
                mCharacter.invincibel = false;
            }
        }

    }

}
