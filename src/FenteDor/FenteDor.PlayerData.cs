/*
 * Holds one player's session values as public fields that other code reads and writes directly:
 * identity, control type, readiness, death and freeze flags. Only ping is guarded, since anyone
 * can read it but only SetPing changes it.
 */
using System.Collections.Generic;
using UnityEngine;
using FenteDor.Unit.Character;

namespace FenteDor
{
    public class PlayerData
    {
        public int accountID;
        public int level;
        public int clientType;
        public int accountType;
        public PlayerContorlType selfControlType;
        public long dbid; // 数据库id
        public double stamp; // 网络延迟，单位秒
        /// <summary>
        /// 玩家本局游戏Session准备完成
        /// </summary>
        public bool isSWSessionReady = false;
        /// <summary>
        /// 加入房间玩家数量
        /// </summary>
        public int roomPlayerMember;
        /// <summary>
        /// 玩家角色卡准备完成
        /// </summary>
        public bool isFightReady = false;
        /// <summary>
        /// 角色死亡
        /// </summary>
        public bool isDead = false;

        /// <summary>
        /// 游戏冻结
        /// </summary>
        public bool isGameFreeze = false;

        private double _ping;
        public double ping { get { return _ping; } }

        public void Dispose()
        {
        }

        /// <summary>
        /// Stores the value as given, with no range check, and the ping property then reports it.
        /// </summary>
        public void SetPing(double ping)
        {
            _ping = ping;
        }

        public double GetStamp()
        {
            return stamp;
        }

        public void AssembleGamePlayerInfo(Dictionary<long,int> maps)
        {
        }
    }
}
