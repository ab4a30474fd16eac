/*
 * Runs a bomb that leaves the ready state as soon as it is caught and, on entering the normal
 * state, flips its visuals and collider upside down. On the first normal frame it is grounded or
 * stuck, the host marks it dead, freezes its state and runs the death logic. Its explosion is a
 * chain of rectangular blasts passed to BoomEffectManager after a screen shake scaled by the
 * bomb's x scale.
 */
using FenteDor.Level;
using UnityEngine;

namespace FenteDor.Unit.Boom
{
    public class BoomNuclear : Boom
    {
        [SerializeField, Tooltip("爆炸间隙")]
        private float mExplodeGapTime = 0.1f;

        [SerializeField, Tooltip("爆炸效果高度衰减")]
        private float mAttenuateHeight = 0.2f;

        [SerializeField, Tooltip("爆炸次数")]
        private int mExplodeCount = 5;

        [SerializeField, Tooltip("连环爆炸偏移因子 size.x * mExplodeOffsetFactor")]
        private float mExplodeOffsetFactor = 0.2f;

        protected override void readyStateLogic()
        {
            if (mUnitControl.mUnitMovebase.IsBeCatch)
            {
                boomState = BoomState.BS_Normal;
            }
        }

        protected override void normalStateLogic()
        {
            if (mUnitControl.mUnitMovebase.IsGround || mUnitControl.mUnitMovebase.IsStuck)
            {
                if (!Singleton<FenteDor.Net.CustomSteamClient>.Instance.isHost())
                {
                    return;
                }
                // Only the host commits the bomb to BS_Dead here.
                mBoomState = BoomState.BS_Dead;
                mUnitControl.setBoomStateFreeze(true);
                deadLogic();
            }
        }

        /// <summary>
        /// Replaces the base state handling entirely; only the switch to BS_Normal has an effect.
        /// </summary>
        protected override void boomStateChange()
        {
            if (boomState == BoomState.BS_Normal)
            {
                showNormal();
            }
        }
        protected override void createBoomExplode()
        {

            MonoSingleton<ScreenVibration>.Instance.SharkScreen(mPropsType, transform.localScale.x);
            Vector3 renderPos = transform.Find("Render").localPosition;
            float scaleX = transform.localScale.x;
            // The blast origin adds the Render child's offset and mExplodeOffset, both scaled by
            // the bomb's x scale; for example scale 2, render (0, 0.5) and offset (0, 0.25) raise
            // the origin by 1.5. mExplodeCount blasts are requested, spaced by mExplodeGapTime.
            MonoSingleton<BoomEffectManager>.Instance.CreateBoomRectangleExplode(transform.position + renderPos * scaleX + (Vector3)mExplodeOffset * scaleX, mDamageRect, transform.localScale, mBoomShowFactor, mExplodeOffsetFactor, mExplodeGapTime, mBoomEffectSpeed, mExplodeCount, mAttenuateHeight);
        }

        /// <summary>
        /// Rotating every child 180 degrees about Z and flipping the collider on both axes turns
        /// the bomb upside down; a second call would turn it back.
        /// </summary>
        private void showNormal()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform erandextf = transform.GetChild(i);
                erandextf.Rotate(new Vector3(0, 0, 180f));
            }
            mUnitControl.mUnitMovebase.setCollider2DDir(-1, -1);
        }
    }
}
