/*
 * Prop with only the base prewarm and push behaviour; on Start it puts its body sprite at
 * RenderOrderManager's base sorting order.
 */
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public class PropsBrand : PropsBase
    {
        private void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
        }
    }
}
