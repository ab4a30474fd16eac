/*
 * Makes a moving punch prop knock back what it touches and then recoil. A hit needs the fist to be
 * uncarried, moving horizontally, and moving the way PropsKnuckles.ReturnDirection reports.
 * Players are thrown, while props are first released from any carrier and then given the knockback
 * speed. After a hit the fist bounces back, the screen shakes and the hit effect plays.
 */
using FenteDor.Level;
using FenteDor.Net;
using FenteDor.Unit;
using FenteDor.Unit.Boom;
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;

/// <summary>
/// 拳击道具 检测
/// </summary>
public class PropsKnuckleDetecter : MonoBehaviour
{
    private Vector2 mSpeed;
    private UnitMoveCommon mUnitMoveCommon;
    private PropsKnuckles mPropsKnuckles;
    private void Awake()
    {
        mUnitMoveCommon = transform.GetComponentInParent<UnitMoveCommon>();
        mPropsKnuckles = transform.GetComponentInParent<PropsKnuckles>();
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (mUnitMoveCommon.IsBeCatch) return;
        mSpeed = mUnitMoveCommon.getFallSpeed();
        if (mSpeed.x == 0)
        {
            return;
        }
        Vector3 normalizeSpeed = mUnitMoveCommon.getFallSpeed().normalized;
        // The knockback scales the fist's speed by 6 horizontally and 3 vertically along its
        // direction of travel, e.g. a speed of (3,4) gives (10.8, 9.6).
        Vector3 moveSpeed = new Vector3 (Mathf.Abs(mSpeed.x)*6F,Mathf.Abs(mSpeed.y) * 3F,0);
        Vector2 moveSpeed2 = new Vector2(moveSpeed.x * normalizeSpeed.x,moveSpeed.y * normalizeSpeed.y);
        // Since zero horizontal speed has already returned, a true ReturnDirection matches
        // rightward motion and a false one matches leftward motion.
        if ((mSpeed.x >= 0 && mPropsKnuckles.ReturnDirection()) || (mSpeed.x <= 0 && !mPropsKnuckles.ReturnDirection()))
        {
            UnitMoveCommon unitMoveCommon = collider.GetComponentInParent<UnitMoveCommon>();
            UnitControl unitControl = collider.GetComponentInParent<UnitControl>();
            if (unitControl.itemType == ItemType.Player)
            {
                //给碰撞对象赋值速度。
                unitMoveCommon.BeThrow(true);
                unitMoveCommon.SetBoomEffectSpeed(moveSpeed2);
            }
            else
            {
                if (unitMoveCommon.IsBeCatch)
                {

                    CustomSteamClient.Instance.cancelCatch(unitControl.identify);
                    if (unitMoveCommon != null)
                    {
                        CharacterCatch characterCatch = unitMoveCommon.GetComponentInParent<CharacterCatch>();
                        if (characterCatch != null)
                        {
                            characterCatch.cancelCatch();
                        }
                    }
                }
                PropsType type = unitMoveCommon.GetComponent<PropsBase>().getCurType() ;
                if (type == PropsType.PT_Missile)
                {
                    unitMoveCommon.BeThrow(true);
                    // Missiles are put into a thrown state with their own throw speed zeroed
                    // before they get the knockback speed below.
                    unitMoveCommon.GetComponent<UnitMissileMove>().ChangeBeThrowSpeed( 0 );
                }
                unitControl.setBoomEffectSpeed(moveSpeed2);
            }
            //改变拳头速度
            Vector2 speed = mUnitMoveCommon.getFallSpeed();
            speed.x = 0;
            // The fist recoils horizontally at 2 against its direction of travel and keeps its
            // vertical speed.
            mUnitMoveCommon.SetBoomEffectSpeed(new Vector2(-2F*Mathf.Sign(normalizeSpeed.x),speed.y));
            MonoSingleton<ScreenVibration>.Instance.SharkScreen(PropsType.PT_Knuckles, 0.3f);
            mPropsKnuckles.PlayEffectAnimation();
        }
    }
}
