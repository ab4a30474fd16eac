/*
 * Frog prop that grows when it eats a bomb longer than itself and picks a jump effect by its new
 * size. ChangeSelfScale clamps the scale at 10, sends it through the network client, then applies
 * it locally. A coroutine sets fixed sort orders after the first frame.
 */
using FenteDor.Level;
using FenteDor.Net;
using FenteDor.Unit.Boom;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public class PropsFrog :PropsBase
    {
        private float mIncreaseScale;
        private PropsFrogMove mUnitMove;

        private bool mIsChangeSprite;

        protected override void Awake()
        {
            base.Awake();
            mUnitMove = GetComponent<PropsFrogMove>();
            mDirection = Direction.Left;
        }

        private void Start()
        {
            StartCoroutine(waitFrame());
        }

        public void ChangeDirection(bool isRight)
        {
            if (isRight)
            {
                mDirection = Direction.Right;
            }
            else
            {
                mDirection = Direction.Left;
            }
        }

        /// <summary>
        /// 改变自身大小
        /// </summary>
        /// <param name="type">被吃掉炸药的类型</param>
        /// <param name="scale">炸药自身的长度</param>
        public void ChangeSelfScale(PropsType type, float scale)
        {
            // frog is the collider width at scale 1 (current width divided by x scale), and
            // frogScale is the current width; a bomb no longer than the frog leaves it unchanged.
            float frog = mUnitMove.getCollider2D().bounds.size.x / mUnitMove.transform.localScale.x;
            float frogScale = mUnitMove.getCollider2D().bounds.size.x;
            if (scale <= frogScale)
            {
                return;
            }
            // newScale is the scale at which the frog's width equals the bomb's length. For
            // example, unscaled width 1, scale 1.5 and bomb length 3 give width 1.5 < 3, newScale
            // 3 and jump effect (5, 7).
            float newScale = scale / frog;
            float addScale = newScale - transform.localScale.x;
            if (addScale > 0)
            {
                if (newScale >= 10f)
                {
                    newScale = 10f;
                }
                Singleton<CustomSteamClient>.Instance.scaleChange(mUnitControl.identify, newScale, false);
                mUnitMove.scale(newScale, newScale);
            }
            frogScale = newScale * frog;
            // The tiers are (0,2], (2,4], (4,6] and (6,8]; scales above 8, up to the clamp of 10,
            // keep the previous jump effect.
            if (newScale > 0 && newScale <= 2)
            {
                mUnitMove.SetJumpEffect(new Vector2(4, 6));
            }
            else if (newScale > 2 && newScale <= 4)
            {
                mUnitMove.SetJumpEffect(new Vector2(5, 7));
            }
            else if (newScale > 4 && newScale <= 6)
            {
                mUnitMove.SetJumpEffect(new Vector2(6, 8));
            }
            else if (newScale > 6 && newScale <= 8)
            {
                mUnitMove.SetJumpEffect(new Vector2(7, 9));
            }
        }
    
    

        /// <summary>
        /// Works as a latch: passing true sets the flag for good, and every call returns the
        /// current value, so passing false only reads it.
        /// </summary>
        public bool SpriteChange(bool isTrue = false)
        {
            if (isTrue)
            {
                mIsChangeSprite = isTrue;
            }
            return mIsChangeSprite;
        }

        private void OnDestroy()
        {
        }

        /// <summary>
        /// Runs at the end of the first frame: every child of Render/body gets order 5015 and both
        /// legs get 5014, so the legs draw behind the body.
        /// </summary>
        private IEnumerator waitFrame()
        {
            yield return new WaitForEndOfFrame();
            Transform body = transform.Find("Render/body").transform;
            int sorder = 0;
            for (int i = 0; i < body.transform.childCount; i++)
            {
                int order = 5015;
                body.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = order;
                sorder = order;
            }
            transform.Find("Render/leg").GetComponent<SpriteRenderer>().sortingOrder = 5014;
            transform.Find("Render/leg_2").GetComponent<SpriteRenderer>().sortingOrder = 5014;
        }
    }
}
