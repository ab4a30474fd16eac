/*
 * Trigger zone of a fan. While a body is inside, it calls changeGravityDir with true and the fan's
 * gravity, and caps the y of the body's fall speed at the fan's limit of 40. When the body leaves,
 * it calls changeGravityDir with false and 20.
 */
using FenteDor.Unit.Props;
using UnityEngine;
public class PorpsFanDecetor : MonoBehaviour
{
    PropsFan mFan;
    void Awake()
    {
        mFan = transform.GetComponentInParent<PropsFan>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        FenteDor.Unit.UnitMoveBase character = collision.gameObject.GetComponentInParent<FenteDor.Unit.UnitMoveBase>();
        character.changeGravityDir(true, mFan.GetChangeGriavity());

        // 模拟，在风扇上面人物的加速度不可以超过设定数值
        FenteDor.Unit.UnitMoveCommon unitfan = character.transform.GetComponent<FenteDor.Unit.UnitMoveCommon>();
        Vector2 fallingSpeed = unitfan.getFallSpeed();
        // For example, a fall speed of (3, 55) becomes (3, 40); a y at or below 40 is left alone.
        if (fallingSpeed.y > mFan.GetSpeedLimt())
        {
            // 给人物速度添加上一个固定速度的值
            Vector2 velocity = unitfan.getFallSpeed();
            unitfan.SetBoomEffectSpeed(new Vector2(velocity.x, mFan.GetSpeedLimt()));
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        FenteDor.Unit.UnitMoveBase character = collision.gameObject.GetComponentInParent<FenteDor.Unit.UnitMoveBase>();
        character.changeGravityDir(false, 20f);
    }
}
