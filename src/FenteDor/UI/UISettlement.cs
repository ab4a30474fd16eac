/*
 * Builds and runs the round-results screen each time it is enabled. OnEnable gathers (user ID,
 * nickname) pairs, the round winner, the winner's score and the round number, from either the
 * Steam client or the local game logic. It then lays out the stage blocks, spawns one chair per
 * player and hands each its data. After a one-second fade-in, it shows the bottom banner, starts
 * every chair's animation and schedules next, which hands control back to whichever backend
 * supplied the data. A winner score of 3 marks the end of the game rather than just the round.
 */
using DG.Tweening;
using FenteDor.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.UI
{
    public class UISettlement : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("底座块的列表，第一个是最左边")]
        private List<RectTransform> mStageBlockList;
        [SerializeField]
        [Tooltip("结果页面存在的时间")]
        private float mExistTime = 5.0F;
        [SerializeField]
        [Tooltip("玩家底座之间的间距")]
        private float mPlayerGap = 42;
        [SerializeField]
        [Tooltip("玩家底座宽度")]
        private float mPlayerWidth = 288;
        [SerializeField]
        private float mPlayerPosY = -552;
        [SerializeField]
        [Tooltip("玩家底座root")]
        private Transform mPlayerRoot;
        [SerializeField]
        private GameObject PlayerPrefab;
        [SerializeField]
        private UISettlementBottom mBottom;

        /// <summary>
        /// Chairs spawned for the current showing; they are destroyed and refilled on each enable
        /// by updatePlayerBase.
        /// </summary>
        private List<UISettlementPlayerChair> mPlayerList = new List<UISettlementPlayerChair>();
        private float mStageBlockWidth = 344;
        private float mDefaultBlockLeftX;
        /// <summary>
        /// False once someone reaches a score of 3, which lengthens the screen by two seconds.
        /// </summary>
        private bool mRoundOver = true;
        private CanvasGroup mCanvasGroup;
        void Awake()
        {
            // With the 344 block width this is -516, so four consecutive blocks centred at -516,
            // -172, 172 and 516 sit symmetrically around 0.
            mDefaultBlockLeftX = -mStageBlockWidth * 1.5F;
            mCanvasGroup = GetComponent<CanvasGroup>();
        }

        void OnEnable()
        {
            Utility.showTGSDKBanber(true);
            // Starts transparent; the DOFade below brings the screen in over one second before
            // anything animates.
            mCanvasGroup.alpha = 0;
            var dataList = new List<KeyValuePair<string, string>>();
            var winnerNick = string.Empty;
            var winner = string.Empty;
            var winnerScore = 0;
            var roundNumber = 0;
            if (ClientConfig.UseSteam)
            {
                winner = Singleton<CustomSteamClient>.Instance.getRoundWinner();
                winnerScore = Singleton<CustomSteamClient>.Instance.getScore(winner);
                roundNumber = Singleton<CustomSteamClient>.Instance.getRoundNumber();
                var members = Singleton<CustomSteamClient>.Instance.getCurrentMembers();
                for (int i = 0; i < members.Count; ++ i)
                {
                    // Default nickname generated from the member's position; it is overridden for
                    // the local player and for robots.
                    var nick = Utility.GenerateChineseWord(i + 2);
                    if (Utility.isLocalPlayer(members[i].Uid.ToString()))
                    {
                        nick = Singleton<UserInfo>.Instance.nickName;
                    }
					// Members with LocalID above 10 are named by hue value 0 to 3; other hue
					// values keep the generated nickname.
					if(members[i].LocalID > 10)
					{
						//Robot
						switch (members[i].HueValue)
						{
							case 0:nick = "小红";break;
							case 1:nick = "小绿";break;
							case 2:nick = "小蓝";break;
							case 3:nick = "小紫";break;
						}
					}
                    dataList.Add(new KeyValuePair<string, string>(Utility.getUserID(members[i]), nick));
                    // dataList and members share indices here, so dataList[i] is the entry just
                    // added.
                    if (dataList[i].Key.Equals(winner))
                    {
                        winnerNick = nick;
                    }
                }
            }
            else
            {
                // Offline, the player name serves as both ID and nickname, so winnerNick equals
                // the winner string.
                var gameLogic = (LogicGame)Singleton<LogicManager>.Instance.getCurrent();
                winner = gameLogic.getRoundWinner();
                winnerNick = winner;
                winnerScore = gameLogic.getScore(winnerNick);
                roundNumber = gameLogic.getRoundNumber();
                var currentMembers = gameLogic.getCurrentPlayers();
                for(int i = 0;i < currentMembers.Count;++ i)
                {
                    dataList.Add(new KeyValuePair<string, string>(currentMembers[i], currentMembers[i]));
                }
            }

            // A winning score of exactly 3 ends the game; any other score continues to another
            // round.
            mRoundOver = (winnerScore != 3);
            updateStageBlock(dataList.Count);
            updatePlayerBase(dataList);
            updatePlayer(dataList, winner);
            mCanvasGroup.DOFade(1, 1).OnComplete(() =>
            {
                // An empty winnerNick means a draw, including the Steam case where the winner ID
                // matched no member.
                if(winnerNick == string.Empty)
                {
                    MonoSingleton<AudioManager>.Instance.otherPlayer(SettlementAudioType.Snd_draw);
                    mBottom.show(roundNumber, winnerNick, "- Draw -", false);
                }
                else
                {
                    MonoSingleton<AudioManager>.Instance.otherPlayer((winnerScore == 3) ? SettlementAudioType.Snd_gameover : SettlementAudioType.Snd_win);
                    mBottom.show(roundNumber, winnerNick, "- Win -", winnerScore==3);
                }
                startMove(winnerScore == 3);
            });
        }

        void OnDisable()
        {
            Utility.showTGSDKBanber(false);
        }

        private void updateStageBlock(int playerCount)
        {
            float leftX = mDefaultBlockLeftX;
            bool singleMiddleBlock = false;
            // Three or fewer players use three blocks: block index 2 is hidden and the rest shift
            // half a block right, e.g. to -344, 0 and 344.
            if (playerCount <= 3)
            {
                leftX += (mStageBlockWidth * 0.5F);
                singleMiddleBlock = true;
            }
            int activeBlockIndex = 0;
            for (int i = 0; i < mStageBlockList.Count; ++i)
            {
                if(singleMiddleBlock && i == 2)
                {
                    mStageBlockList[i].gameObject.SetActive(false);
                }
                else
                {
                    if(!mStageBlockList[i].gameObject.activeSelf)
                    {
                        mStageBlockList[i].gameObject.SetActive(true);
                    }
                    var pos = mStageBlockList[i].anchoredPosition3D;
                    // activeBlockIndex counts only shown blocks, so the hidden block leaves no
                    // gap.
                    pos.x = leftX + (activeBlockIndex++) * mStageBlockWidth;
                    mStageBlockList[i].anchoredPosition3D = pos;
                }
            }            
        }

        private void updatePlayerBase(List<KeyValuePair<string, string>> playerList)
        {
            clear();
            int playerCount = playerList.Count;
            // The chair pitch is half a gap plus one width: 21 + 288 = 309 with the defaults.
            float leftWith = mPlayerGap * 0.5F + mPlayerWidth;
            // Centres the row on 0; for 4 players, the chairs land at -463.5, -154.5, 154.5 and
            // 463.5.
            float leftX = -(playerCount - 1) * leftWith * 0.5F;
            for (int i = 0;i < playerCount;++ i)
            {
                GameObject child = GameObject.Instantiate<GameObject>(PlayerPrefab);
                child.transform.SetParent(mPlayerRoot, false);
                child.transform.localScale = Vector3.one;
                child.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(leftX + i * leftWith, mPlayerPosY, 0);
                UISettlementPlayerChair chair = child.GetComponent<UISettlementPlayerChair>();
                mPlayerList.Add(chair); 
            }
        }

        private void updatePlayer(List<KeyValuePair<string, string>> playerList , string winner)
        {
            for (int i = 0; i < mPlayerList.Count; ++ i)
            {
                // mPlayerList was built from this same list, so the indices match; each chair
                // learns whether it won and whether the round had no winner.
                mPlayerList[i].setData(playerList[i].Key, playerList[i].Value, winner.Equals(playerList[i].Key), string.IsNullOrEmpty(winner));
            }
        }

        private void startMove(bool over)
        {
            for (int i = 0; i < mPlayerList.Count; ++ i)
            {
                mPlayerList[i].startMove(over);
            }
            Main.Instance.StartInnerCoroutine(next());
        }
        private void clear()
        {
            for (int i = 0;i < mPlayerList.Count;++ i)
            {
                // Destroy takes effect at the end of the frame, but the list is emptied at once,
                // so new chairs go into a fresh list.
                Destroy(mPlayerList[i].gameObject);
            }
            mPlayerList.Clear();
        }

        private IEnumerator next()
        {
            // Default timing: 5 s after a normal round, 7 s when the game is over.
            yield return new WaitForSeconds(mRoundOver ? mExistTime : (mExistTime + 2));
            //退出房间
            if (ClientConfig.UseSteam)
            {
                Singleton<CustomSteamClient>.Instance.afterSettlement();
            }
            else
            {
                ((LogicGame)Singleton<LogicManager>.Instance.getCurrent()).afterSettlement();
            }
        }
    }

}
