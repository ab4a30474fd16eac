/*
 * Measures round-trip ping from this client to hosts, keyed by lobby ID, and logs the samples.
 * Each DetectHostPing reply carries the send time. Replies whose Uid matches the local user are
 * converted to milliseconds and collected per lobby. A round ends in one of two ways: every
 * expected lobby has at least five samples, or update() has counted 3 seconds since the round
 * started. Either way check() logs the samples and the collected state is cleared for the next
 * round.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pw;

namespace FenteDor.Net
{
    public class SteamPingDector
    {
        SteamSocketMission mMission;
        CustomSteamClient mClient;
        bool mDetecting;
        float mDetectingTime;
        /// <summary>
        /// Round-trip times in milliseconds for the current round, keyed by lobby ID. A lobby's
        /// list is created on its first reply.
        /// </summary>
        Dictionary<string, List<ulong>> mDetectDic = new Dictionary<string, List<ulong>>();
        /// <summary>
        /// Number of lobbies expected in a round. A round can finish early only when mDetectDic
        /// holds exactly this many keys.
        /// </summary>
        int mTotalCount;
        float mClockDeltaTime;
        int mSendCount;

        public SteamPingDector(CustomSteamClient client)
        {
        }

        void initMsg()
        {
        }

        public enum PingStatus
        {
            PS_Excellent,
            PS_Good,
            PS_Normal,
            PS_Bad,
            PS_Worse,
            PS_Shit
        }

        /// <summary>
        /// Once mClockDeltaTime reaches 10 it is reset to zero and sendClock runs. Separately, an
        /// active detection round accumulates frame time.
        /// </summary>
        public void update(float deltaTime)
        {
            mClockDeltaTime += deltaTime;
            if (mClockDeltaTime - 10f >= 0)
            {
                mClockDeltaTime = 0f;
                sendClock();
            }
            if (mDetecting)
            {
                mDetectingTime += deltaTime;
                // After 3 s a round is closed with whatever samples arrived, even if some lobbies
                // sent fewer than five or none at all.
                if (mDetectingTime - 3f >= 0)
                {
                    check();
                    mDetecting = false;
                    mTotalCount = 0;
                    mDetectDic.Clear();
                }
            }
            
        }

        /// <summary>
        /// Replies for other users are ignored. For each matching reply, one millisecond sample is
        /// appended under its LobbyID, and the early-finish test runs.
        /// </summary>
        private void onDetectHostPing(Any any)
        {
            Rh.DetectHostPing ping = Rh.DetectHostPing.Parser.ParseFrom(any.Value.ToByteArray());
            if (ping.Uid.Equals(Singleton<UserInfo>.Instance.uid))
            {
                //不同系统，protubuf协议不能直接传DateTime，在手机上传过来的DateTime变成0了。
                ulong now = (ulong)DateTime.Now.Ticks;
                // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds. For example,
                // a gap of 452000 ticks gives 45 ms, with integer division dropping the remainder.
                ulong deltaTime = (now - ping.ClientTime) / 10000L;
                if (!mDetectDic.ContainsKey(ping.LobbyID))
                {
                    mDetectDic.Add(ping.LobbyID, new List<ulong>());
                }
                mDetectDic[ping.LobbyID].Add(deltaTime);

                // The round finishes early only when all expected lobbies have replied and each
                // has five or more samples. A single lobby with four samples keeps the round open
                // until the 3 s timeout.
                if (mDetectDic.Count == mTotalCount)
                {
                    bool OK = true;
                    foreach (KeyValuePair<string, List<ulong>> item in mDetectDic)
                    {
                        if (item.Value.Count < 5)
                        {
                            OK = false;
                            break;
                        }
                    }

                    if (OK)
                    {
                        check();
                        mDetecting = false;
                        mTotalCount = 0;
                        mDetectDic.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Sorts each lobby's samples in ascending order and takes the first, which is the lowest
        /// ping, into a local map keyed by lobby. It then logs the user id, the lobby and all
        /// samples.
        /// </summary>
        private void check()
        {
            Dictionary<string, ulong> dic = new Dictionary<string, ulong>();
            foreach (KeyValuePair<string, List<ulong>> item in mDetectDic)
            {
                // Sorting is in place, so mDetectDic's lists stay sorted until the caller clears
                // them.
                item.Value.Sort();
                dic.Add(item.Key, item.Value[0]);
                string values = string.Empty;
                for (int i = 0; i < item.Value.Count; i++)
                {
                    values += item.Value[i] + "  ";
                }
                string msg = Singleton<UserInfo>.Instance.uid + "  target:" + item.Key + "=>" + values;
                Debug.Log(msg);
            }
        }

        private void onNetClock(Any data)
        {
        }

        private void sendClock()
        {
        }
    }
}
