/*
 * Plays the bottom text banner of the results screen. show resets the text block to its resting
 * position and starts one of two coroutines. roundOverMove types the stage number, then the
 * winner's name and the title, sliding the block up one step between lines. gameOverMove types a
 * fixed heading, fades it out, then pops the winner's name in and enables the animator. OnDisable
 * clears texts, colour, scale and animator so the next show starts from a blank banner.
 */
using DG.Tweening;
using FenteDor.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.UI
{
    public class UISettlementBottom : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("向上移动距离")]
        private float mMoveHeight = 61;
        [SerializeField]
        [Tooltip("移动时间")]
        private float mMoveTime = 0.5F;
        [SerializeField]
        [Tooltip("文字显示时间")]
        private float mTextShowTime = 1;
        [SerializeField]
        [Tooltip("打字速度")]
        private float mCharSpeed = .1F;
        [SerializeField]
        private LocalizationText mRoundText;
        [SerializeField]
        private LocalizationText mTitleText;
        [SerializeField]
        private LocalizationText mWinnerNameText;
        [SerializeField]
        private Sprite mDefaultSprite;
        [SerializeField]
        private LocalizationText mGameOverTitleText;
        [SerializeField]
        private LocalizationText mGameOverWinnerNameText;

        private Animator mAnimator;
        private Vector3 mDefaultPosition;
        private RectTransform mTextRT;

        void Awake()
        {
            mAnimator = transform.Find("Image").GetComponent<Animator>();
            mAnimator.enabled = false;
            mTextRT = transform.Find("Text").GetComponent<RectTransform>();
            // The resting position is recorded once; show returns the text block here because each
            // coroutine moves it up.
            mDefaultPosition = mTextRT.anchoredPosition3D;
        }

        void OnDisable()
        {
            mRoundText.text = string.Empty;
            mTitleText.text = string.Empty;
            mWinnerNameText.text = string.Empty;
            mGameOverTitleText.text = string.Empty;
            // Restores full opacity after gameOverMove faded the heading out.
            mGameOverTitleText.GetComponent<Text>().color = Color.white;
            mGameOverWinnerNameText.text = string.Empty;
            // Zero scale hides the name, so the next game-over DOScale grows it from nothing.
            mGameOverWinnerNameText.GetComponent<RectTransform>().localScale = Vector3.zero;
            mAnimator.gameObject.SetActive(false);
            mAnimator.enabled = false;
        }

        public void show(int round, string name, string title, bool end)
        {
            mTextRT.anchoredPosition3D = mDefaultPosition;
            if (end)
            {
                StartCoroutine(gameOverMove(name, title));
            }
            else
            {
                StartCoroutine(roundOverMove(round, name, title));
            }
               
        }
        private IEnumerator roundOverMove(int round, string name, string title)
        {
            GetComponent<Image>().sprite = mDefaultSprite;
            // With round 2 this types "- Stage 2 -".
            mRoundText.GetComponent<FrontStyle>().StartEffect("- Stage " + round + " -", mCharSpeed, 2);
            yield return new WaitForSeconds(mTextShowTime);
            var pos = mTextRT.anchoredPosition3D;
            pos.y += mMoveHeight;
            // Each step slides the whole text block up by mMoveHeight; with a winner it rises
            // twice, 122 units with the default 61.
            mTextRT.DOAnchorPos3D(pos, mMoveTime);
            yield return new WaitForSeconds(mMoveTime);
            if(!string.IsNullOrEmpty(name))
            {
                name = "- " + name + " -";
                mWinnerNameText.GetComponent<FrontStyle>().StartEffect(name, mCharSpeed, 2);
                yield return new WaitForSeconds(mTextShowTime);
                pos = mTextRT.anchoredPosition3D;
                pos.y += mMoveHeight;
                mTextRT.DOAnchorPos3D(pos, mMoveTime);
                yield return new WaitForSeconds(mMoveTime);
                // The title, such as "- Win -", is typed only after the name has risen into place.
                mTitleText.GetComponent<FrontStyle>().StartEffect(title, mCharSpeed, 2);
            }
            else
            {
                // For a draw, the title is typed into the name text and the block rises only once.
                mWinnerNameText.GetComponent<FrontStyle>().StartEffect(title, mCharSpeed, 2);
            }
        }
        private IEnumerator gameOverMove(string name, string title)
        {
            // The passed title is replaced by this fixed heading, so a caller's title is ignored
            // on game over.
            title = "- THE FENTEDOR IS -";
            var pos = mTextRT.anchoredPosition3D;
            pos.y += mMoveHeight;
            // Applied instantly rather than tweened, unlike the round-over path.
            mTextRT.anchoredPosition3D = pos;
            mGameOverTitleText.GetComponent<FrontStyle>().StartEffect(title, mCharSpeed, 2);
            yield return new WaitForSeconds(mTextShowTime);
            Color c = Color.white;
            c.a = 0;
            // Fades the heading to transparent in 0.1 s; the name text is then set before it
            // scales in.
            mGameOverTitleText.GetComponent<Text>().DOColor(c, .1F);
            mGameOverWinnerNameText.text = name;
            yield return new WaitForSeconds(0.2F);
            mAnimator.gameObject.SetActive(true);
            mAnimator.enabled = true;
            // Pops the name to full size in 0.3 s, then lets it shrink slowly to half size over 5
            // s.
            mGameOverWinnerNameText.GetComponent<RectTransform>().DOScale(1, 0.3F).OnComplete( ()=> 
            {
                mGameOverWinnerNameText.GetComponent<RectTransform>().DOScale(0.5F, 5);
            });
        }
    }
}
