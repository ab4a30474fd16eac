/*
 * Rolling prop movement that keeps a minimum horizontal speed on every impulse and can switch its
 * circle colliders to polygon ones.
 */
using UnityEngine;
using FenteDor.Level;

namespace FenteDor.Unit.Props
{
    public class PropsGungunMove : UnitMoveCommon
    {
        

        public void ChangeAttenuateX()
        {
            AttenuateX = 0;
        }

        public void ChangCollider()
        {
            // mCollider2D is pointed at the polygon so base movement uses the new shape. The
            // pickup area switches the same way.
            mCollider2D = transform.Find("Colliders/H").GetComponent<PolygonCollider2D>();
            this.transform.Find("Colliders/H").GetComponent<PolygonCollider2D>().enabled = true;
            this.transform.Find("Colliders/H").GetComponent<CircleCollider2D>().enabled = false;
            this.transform.Find("Colliders/CanPickUp").GetComponent<PolygonCollider2D>().enabled = true;
            this.transform.Find("Colliders/CanPickUp").GetComponent<CircleCollider2D>().enabled = false;
            this.transform.Find("Colliders/GungunDecetor").GetComponent<PolygonCollider2D>().enabled = true;
            transform.GetComponent<FlashSetting>().mCurType = FlashSetting.DropType.GungunPropsOpen;
        }

        public override void SetBoomEffectSpeed(Vector2 speed)
        {
            // Impulses slower than 2 horizontally are raised to 2 with their sign kept. For
            // example, 0.5 becomes 2, -1.3 becomes -2, and 0 becomes 2.
            if(Mathf.Abs(speed.x) < 2)
            {
                int dir = speed.x >= 0 ? 1:-1;
                speed.x = dir * 2;
            }
            base.SetBoomEffectSpeed(speed);
        }
    }
}
