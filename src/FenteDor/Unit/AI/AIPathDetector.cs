/*
 * Lets a computer player judge danger from timed bombs currently in the scene. The path overload
 * estimates when the unit reaches each waypoint and flags a bomb expected to blow then whose area
 * holds that point. The parameterless overload names a bomb about to blow that already covers the
 * unit's spot. Both gather bombs afresh through getBoomTimerList.
 */
using System.Collections.Generic;
using FenteDor.Level;
using FenteDor.Unit.Boom;
using FenteDor.Unit.Props;
using UnityEngine;

namespace FenteDor.Unit.AI
{
    public class AIPathDetector: MonoBehaviour
    {
        //判断寻路结果是否有危险
        public bool checkDangerous(Pathfinding.Path p,string dangerousIdentity)
        {
            var boomTimeList = getBoomTimerList();
            float deltaTime = 0f;
            Vector3 prePos = transform.position;
            for (int i = 0; i < p.vectorPath.Count; i++)
            {
                float distance = Vector3.Distance(prePos, p.vectorPath[i]);
                // Arrival time assumes 3.5 units per second, summed from the unit's position, e.g.
                // waypoints 3.5 and 7 units along are reached at 1 s and 2 s.
                deltaTime += distance / 3.5f;
                
                for (int j = 0; j < boomTimeList.Count; j++)
                {
                    if (boomTimeList[j].getIdentity().Equals(dangerousIdentity))
                    {
                        continue;
                    }
                    float life = boomTimeList[j].getLifeExistSecond();
                    // A bomb counts only if it blows within half a second of arrival: with 1.8 s
                    // left it matches the 2 s waypoint but not the 1 s one.
                    if (Mathf.Abs(life - deltaTime) > 0.5f)
                    {
                        continue;
                    }
                    bool isContain = boomTimeList[j].containTarget(p.vectorPath[i]);
                    if (isContain)
                    {
                        return true;
                    }
                }

                prePos = p.vectorPath[i];
            }

            return false;
        }

        public string checkDangerous()
        {
            var boomTimeList = getBoomTimerList();
            for (int j = 0; j < boomTimeList.Count; j++)
            {
                float life = boomTimeList[j].getLifeExistSecond();
                // Only bombs with under 3 s left count; the first covering the unit is returned,
                // null if none.
                if (life-3 >= 0)
                {
                    continue;
                }
                bool isContain = boomTimeList[j].containTarget(transform.position);
                if (isContain)
                {
                    return boomTimeList[j].getIdentity();
                }
            }

            return null;
        }

        private List<BoomTime> getBoomTimerList()
        {
            List<GameObject> boomList = MonoSingleton<PropsInSceneDatabase>.Instance.getPropsList();
            List<BoomTime> timerList = new List<BoomTime>();

            for (int i = 0; i < boomList.Count; i++)
            {
                if (boomList[i] == null)
                {
                    continue;
                }
                PropsBase propsBase = boomList[i].GetComponent<PropsBase>();

                PropsType type = propsBase.getCurType();

                switch (type)
                {
                    case PropsType.PT_TimerBoom:
                    case PropsType.PT_TimerBoomBig:
                    case PropsType.PT_TimerBoomSmall:
                        timerList.Add((BoomTime)propsBase);
                        break;
                }
            }

            return timerList;
        }
    }

}
