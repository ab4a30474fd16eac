/*
 * Animates one player on the results screen. setData chooses the human or robot sprite and
 * animator, tints the character through its own material copy, and sets the level of the bomb the
 * player holds. startMove then branches: the round winner throws its bomb and receives a new one
 * through startBoomMove, while a loser explodes only when the game is over. Losers in an ongoing
 * game stay still. OnDisable hides the dropped bomb and the winner banner so the next showing
 * starts clean.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.UI
{
    public class SettlementPlayer : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("下降雷延迟时间，从扔雷开始算")]
        private float mDownBoomDelay = 0.5F;
        [SerializeField]
        private SettlementBoom mThrowBoom;
        [SerializeField]
        private SettlementBoom mDownBoom;
        [SerializeField]
        [Tooltip("动画控制器")]
        private List<RuntimeAnimatorController> mAnimatorControllerList = new List<RuntimeAnimatorController>();
        [SerializeField]
        [Tooltip("对应默认贴图")]
        private List<Sprite> mSpriteList = new List<Sprite>();

        private Animator mAnimator;
        private Image mPlayerImage;
        private Image mWinnerImage;
        private GameObject mBoomExmpode;
        private int mCurrentLevel;
        private bool mWinner;
        private UISettlementChatMsg mChatMsg;
        void Awake()
        {
            mAnimator = transform.Find("Player").GetComponent<Animator>();
            mPlayerImage = mAnimator.GetComponent<Image>();
            // Copying the material lets each player's hue settings differ; writing to the shared
            // material would recolour every player that uses it.
            var newMaterial = Instantiate<Material>(mPlayerImage.material);
            mPlayerImage.material = newMaterial;
            mBoomExmpode = transform.Find("UIBoomExplode").gameObject;
            mWinnerImage = transform.Find("WinnerBG").GetComponent<Image>();
            mChatMsg = transform.Find("ChatUI").GetComponent<UISettlementChatMsg>();
            mDownBoom.gameObject.SetActive(false);
        }
        void OnDisable()
        {
            mDownBoom.gameObject.SetActive(false);
            // An X scale of 0 hides the banner, so DOScaleX in startBoomMove can grow it back to
            // 1.
            mWinnerImage.GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
        }
        public void setData(int lastLevel, int level, bool winner, bool noWinner, string playerID)
        {
            mCurrentLevel = level;
            mChatMsg.setPlayerID(playerID);
            // Index 1 selects the robot sprite and animator controller, and 0 the human ones, so
            // both lists need two entries.
            int index = Utility.isRobot(playerID) ? 1 : 0;
            mPlayerImage.sprite = mSpriteList[index];
            mAnimator.runtimeAnimatorController = mAnimatorControllerList[index];
            int hue =  Singleton<FenteDor.Net.CustomSteamClient>.Instance.getHueValue(playerID);
            var cc = Singleton<ColorGenerator>.Instance.getColor(hue);
            mPlayerImage.material.SetInt("_Hue", cc.hue);
            mPlayerImage.material.SetFloat("_Saturation", cc.staturation);
            mPlayerImage.material.SetFloat("_Value", cc.value);
            mThrowBoom.setLevel(lastLevel);
            mWinner = winner;
            if (noWinner)
            {
                // With no winner, every player plays the stuck pick animation.
                mAnimator.SetTrigger("PickStunk");
            }
        }
        public void startMove(float duration, bool over)
        {
            if (mWinner)
            {
                StartCoroutine(startBoomMove(duration));
            }
            else
            {
                if (over)
                {
                    //爆炸
                    StartCoroutine(boomExplode(duration));
                }
            }

        }

        public void throwBoom()
        {
            mThrowBoom.move();
            mAnimator.SetTrigger("Throw");
        }

        public void throwFinish()
        {
            mAnimator.SetTrigger("Idle");
        }
        /// <summary>
        /// Timeline with the defaults: wait duration, throw, wait 0.5 s, show the new bomb at the
        /// player's current level, then play Pick 0.8 s later. A level of 3 also grows the winner
        /// banner over duration.
        /// </summary>
        private IEnumerator startBoomMove(float duration)
        {
            yield return new WaitForSeconds(duration);
            throwBoom();
            yield return new WaitForSeconds(mDownBoomDelay);
            mDownBoom.gameObject.SetActive(true);
            mDownBoom.setLevel(mCurrentLevel);
            mDownBoom.move();
            if (mCurrentLevel == 3)
            {
                mWinnerImage.GetComponent<RectTransform>().DOScaleX(1, duration);
            }
            yield return new WaitForSeconds(0.8F);
            mAnimator.SetTrigger("Pick");
        }
        private IEnumerator boomExplode(float duration)
        {
            // Waits one second longer than the winner's wait before the new bomb appears: with
            // duration 1 and the default delay, this is 0.5 + 1 + 1 = 2.5 s.
            yield return new WaitForSeconds(mDownBoomDelay + duration + 1);
            var preTime = mThrowBoom.preExplode();
            yield return new WaitForSeconds(preTime);
            // The held bomb is hidden and replaced by the explosion object at the moment the
            // BoomFired animation starts.
            mThrowBoom.gameObject.SetActive(false);
            mBoomExmpode.SetActive(true);
            mAnimator.SetTrigger("BoomFired");
        }

    }
}
