/*
 * Holds a level's bomb-spawn setup as values set in the Inspector: the first spawn delay and
 * weighted bomb packages, each with its own spawn list and next-spawn delay range. caculateRate
 * turns the packages' randomRate values into back-to-back ranges [mRateMin, mRateMax). testRate
 * then checks a random roll against them, so a roll in [0, sum of rates) picks exactly one
 * package. Until caculateRate runs, both bounds are 0 and testRate is false for every roll.
 * getExclusionType and hasProps query a package's bomb list for exclusion rules.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenteDor.Level
{
    public class LevelPersistenceData : MonoBehaviour
    {

        /// <summary>
 		/// 炸弹信息紀錄
		/// </summary>
        [System.Serializable]

        public class BoomInfo
        {
            [Tooltip("炸弹类型 参见PropsType")]
            public PropsType type;
            [Tooltip("延迟生成时间")]
            public float delayTime;
            [Tooltip("互斥道具，不能共存")]
            public PropsType exclusionType;
            [Tooltip("是否随机位置")]
            public bool randomPosition;
            [Tooltip("生成的位置")]
            public Vector3 position;
            [Tooltip("随机位置时用")]
            public Vector3 positionEnd;
        }

        /// <summary>
        /// 炸弹包定义
        /// </summary>
        [System.Serializable]
        public class BoomPackage
        {
            /// <summary>
            /// 随机后，随机到这个包的概率
            /// </summary>
            [Tooltip("随机到的概率(0-1)")]
            [Range(0, 1)]
            public float randomRate;
            /// <summary>
            /// 产生下一个炸弹的时间
            /// </summary>
            [Tooltip("下一次产生炸弹的时间")]
            public float nextDelayTimeMin;
            public float nextDelayTimeMax;

            /// <summary>
            /// 生成的道具信息验证
            /// </summary>
            [Tooltip("生成的炸弹列表")]
            public List<BoomInfo> BoomList;

            /// <summary>
            /// 在编辑器使用，自动计算每个包的概率
            /// </summary>
            [HideInInspector]
            public float mRateMin;

            [HideInInspector]
            public float mRateMax;


            /// <summary>
            /// 是否产生落在rate随机范围内
            /// </summary>
            /// <param name="rate"></param>
            /// <returns></returns>
            public bool testRate(float rate)
            {
                // Half-open range, so a roll on a shared boundary belongs only to the later
                // package. Example: ranges [0, 0.2) and [0.2, 0.7) put 0.2 in the second.
                return rate >= mRateMin && rate < mRateMax;
            }

            /// <summary>
            /// 判断包中是否包含某种炸弹类型
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            public bool hasProps(PropsType type)
            {
                // True when at least one entry in BoomList has this type.
                BoomInfo tInfo = BoomList.Find(b => { return b.type == type; });
                return tInfo != null;
            }
        }
        [Tooltip("第一次产生炸弹的时间")]
        public float firstSpawnBoomDelayTime;
        [Tooltip("所有可以产生的炸弹组合列表")]
        public List<BoomPackage> BoomPackageList;

        /// <summary>
        /// 获取道具互斥类型
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public List<PropsType> getExclusionType(int index)
        {
            // Gathers the exclusionType of each bomb in the package, skipping None; duplicates are
            // kept. index must be a valid position in BoomPackageList.
            List<PropsType> tList = new List<PropsType>();
            BoomPackage tPackage = BoomPackageList[index];
            for (int i = 0; i < tPackage.BoomList.Count; i++)
            {
                if (tPackage.BoomList[i].exclusionType != PropsType.None)
                {
                    tList.Add(tPackage.BoomList[i].exclusionType);
                }
            }
            return tList;
        }

        /// <summary>
        /// 在编辑器使用，用来计算每个炸弹包的产生概率
        /// </summary>
	public void caculateRate()
        {
            // Stacks the packages' rates into running ranges in list order. Example: rates 0.2,
            // 0.5, 0.3 give [0, 0.2), [0.2, 0.7), [0.7, 1.0). If the rates add up to less than 1,
            // rolls at or above the total match no package.
            float rang = 0;
            for (int i = 0; i < BoomPackageList.Count; i++)
            {
                BoomPackageList[i].mRateMin = rang;
                BoomPackageList[i].mRateMax = rang + BoomPackageList[i].randomRate;
                rang = BoomPackageList[i].mRateMax;
            }

        }
    }
}
