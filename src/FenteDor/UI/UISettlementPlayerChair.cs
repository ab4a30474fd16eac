/***********************结算界面座椅********************/

using DG.Tweening;
using FenteDor.Net;
using UnityEngine;
using UnityEngine.UI;


namespace FenteDor.UI
{
    public class UISettlementPlayerChair : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("每次上升高度")]
        private float mUpHeight;

        [SerializeField]
        [Tooltip("每次移动的时间")]
        private float mDuration;

        [SerializeField]
        private RectTransform mChair;
        [SerializeField]
        private RectTransform mBottom;

        [SerializeField]
        private Text mNickName;

        [SerializeField]
        private SettlementPlayer mPlayer;

        /// <summary>
        /// Score level the chair starts at; mToLevel is where it ends.
        /// </summary>
        private int mLevel;
        private int mToLevel;

        public UISettlementPlayerChair() { }

        /// <summary>
        /// Call once per showing, because the chair is raised mLevel steps from wherever it is. For
        /// example, a winner with score 3 and last score 2 starts 2×mUpHeight up and climbs one
        /// more step in startMove. Other players start at their own score and do not move.
        /// </summary>
        public void setData(string id , string nick , bool winner , bool noWinner)
        {
            mNickName.text = nick;
            mToLevel = Singleton<CustomSteamClient>.Instance.getScore(id);
            mLevel = mToLevel;
            if (winner)
            {
                mLevel = Singleton<CustomSteamClient>.Instance.getWinnerLastScore();
            }

            mPlayer.setData(mLevel, mToLevel,winner,noWinner,id);

            Vector3 mChairNowPos = mChair.anchoredPosition3D;
            mChairNowPos.y = mChairNowPos.y + mLevel * mUpHeight;
            mChair.anchoredPosition3D = mChairNowPos;
        }
        public void startMove(bool over)
        {
            mPlayer.startMove(mDuration,over);
            // Only a rising score is animated; an equal or lower level leaves the chair where
            // setData put it.
            if(mToLevel > mLevel)
            {//爬升
                Vector3 mChairNowPos = mChair.anchoredPosition3D;
                mChairNowPos.y = mChairNowPos.y + (mToLevel - mLevel) * mUpHeight;
                // Tweens from the current position, so setData must have run first.
                mChair.DOAnchorPos3D(mChairNowPos, mDuration, false);
            }
        }
    }
}
