/*
 * Sets the dice body's sort order from the render-order manager at start. On a roll result, it
 * pushes that result into the BoomTime of every timer bomb in the scene props list.
 */
using UnityEngine;
using FenteDor.Level;
using FenteDor.Unit.Boom;
using FenteDor.Net;

namespace FenteDor.Unit.Props
{
    public class PropsDice : PropsBase
    {
        void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
        }
        public void GetResult(int result)
        {
            var list = MonoSingleton<PropsInSceneDatabase>.Instance.getPropsList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    PropsBase props = list[i].GetComponent<PropsBase>();

                    // Only the three timer-bomb types are reset; null entries and other props are
                    // skipped.
                    if (props.getCurType() == PropsType.PT_TimerBoom ||
                        props.getCurType() == PropsType.PT_TimerBoomSmall ||
                        props.getCurType() == PropsType.PT_TimerBoomBig)
                    {
                        props.transform.GetComponent<BoomTime>().ResetBoomTime(result);
                    }
                }
            }
        }
    }
}
