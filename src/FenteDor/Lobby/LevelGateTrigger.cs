/*
 * Runs one level gate: it shows the icon of the level its gate index maps to, shows how many
 * players are inside with a number sprite, and reports each entry and exit as a GateChoiceEvent
 * carrying that level id, which LevelChoiceRule tallies. When the Steam client asks for the random
 * show, the gate grows from 0.1 scale while cycling random icons, then settles on its real level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenteDor.Audio;
using FenteDor.Net;
using FenteDor.Unit;
using FenteDor.Unit.Props;
using DG.Tweening;

namespace FenteDor.Lobby
{
    public class LevelGateTrigger : GateTrigger
    {
        [SerializeField]
        [TooltipAttribute("缩放时间")]
        float mScaleDuration = 1;
        [SerializeField]
        [TooltipAttribute("随机间隔时间")]
        float mDuration = 0.05f;
        [SerializeField]
        [TooltipAttribute("传送门关卡")]
        int mGateIndex;
        [SerializeField]
        [TooltipAttribute("传送门数字")]
        List<Sprite> mNumberSprites = new List<Sprite>();

        int mLevelID;
        int mCurrentNumber = 0;
        SpriteRenderer mSpriteRender;
        GameObject mMaskSprite;
        SpriteRenderer mNumber;
        List<Sprite> mLevelIconList = new List<Sprite>();
        bool mRandomSprite;
        bool mStopRandom;
        float mDeltaTime;
        protected override void Awake()
        {
            base.Awake();
            // Loads Level_001 through Level_019, where PadLeft turns 7 into "007"; element i-1
            // holds level i, so mLevelID 5 uses element 4.
            string iconBaseP = "Sprites/LevelIcon/Level_";
            for (int i = 1; i <= 19; i++)
            {
                string p = iconBaseP + i.ToString().PadLeft(3, '0');
                mLevelIconList.Add(Resources.Load<Sprite>(p));
            }
            mSpriteRender = transform.Find("Render/level_Icon").GetComponent<SpriteRenderer>();
            mMaskSprite = transform.Find("Render/sprite4").gameObject;
            mNumber = transform.Find("Render/Number").GetComponent<SpriteRenderer>();
        }

        void Start()
        {
            // Turns on physics entry in GateTrigger.
            mCanTrigger = true;
            int bo = mUnitControl.baseOrder();
            // The icon draws one above the base order and the mask two above it, so the mask
            // covers the icon.
            mSpriteRender.sortingOrder = bo + 1;
            mMaskSprite.GetComponent<SpriteRenderer>().sortingOrder = bo + 2;
            mLevelID = Singleton<CustomSteamClient>.Instance.getLevelByGateIndex(mGateIndex);
            if (Singleton<CustomSteamClient>.Instance.isNeedShowRandom())
            {
                mRandomSprite = true;
                transform.localScale = new Vector3(0.1f, 0.1f, 1);
                // When the scale tween ends, mStopRandom tells the next roll tick to settle on the
                // real icon.
                transform.DOScale(Vector3.one, mScaleDuration).OnComplete(() =>
                {
                     mStopRandom = true;
                });
            }
            else
            {
                mSpriteRender.sprite = mLevelIconList[mLevelID - 1];
                transform.localScale = Vector3.one;
            }
        }

        protected override void Update()
        {
            base.Update();
            if (mRandomSprite)
            {
                mDeltaTime += Time.deltaTime;
                // One roll runs every mDuration seconds, 0.05 by default.
                if (mDeltaTime - mDuration >= 0)
                {
                    randomSprite();
                    mDeltaTime = 0;
                }
            }
        }

        void randomSprite()
        {
            // Settling plays the mask animation forward, shows the real level icon, stops rolling
            // and plays the second roll sound.
            if (mStopRandom)
            {
                mMaskSprite.SetActive(true);
                mMaskSprite.GetComponent<DOTweenAnimation>().DOPlayForward();
                mSpriteRender.sprite = mLevelIconList[mLevelID - 1];
                mRandomSprite = false;
                mStopRandom = false;
                mUnitControl.playAudio(PropsAudioType.snd_room_roll2);

            }
            else
            {
                // The int Range excludes its max, so with 19 icons the draw covers indices 0 to
                // 18.
                int ri = Random.Range(0, mLevelIconList.Count);
                mSpriteRender.sprite = mLevelIconList[ri];
                mUnitControl.playAudio(PropsAudioType.snd_room_roll1);
            }
        }

        protected override void onTrigger(string uid, bool cancel = false)
        {
            // The count goes up on entry and down on exit; it only drives the number sprite, while
            // the vote goes out as the event.
            mCurrentNumber += cancel ? -1 : 1;
            Singleton<EventDispatcher>.Instance.DispatchEvent(new GateChoiceEvent(EventNames.GateChoiceEvent, uid, mLevelID,
                mUnitControl.identify,cancel));
            updateNumber();
        }

        void updateNumber()
        {
            if (mCurrentNumber == 0)
            {
                if (mNumber.gameObject.activeSelf)
                {
                    mNumber.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!mNumber.gameObject.activeSelf)
                {
                    mNumber.gameObject.SetActive(true);
                }
                // A count of n uses sprite n-1; a count beyond the sprite list keeps the sprite
                // already shown.
                int ind = mCurrentNumber - 1;
                if (ind >= 0 && ind < mNumberSprites.Count)
                {
                    mNumber.sprite = mNumberSprites[mCurrentNumber - 1];
                }
            }
        }
    }
}
