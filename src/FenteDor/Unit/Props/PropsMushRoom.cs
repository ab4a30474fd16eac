/*
 * Trigger handler on the mushroom. It passes objects on the bounce layers to MushRoom.ColliderObj,
 * except that a missile prop in the Free state is marked dead instead of bounced.
 */
using UnityEngine;
using FenteDor.Level;
using FenteDor.Unit.Boom;

namespace FenteDor.Unit.Props
{
    /// <summary>
    /// 蘑菇道具的检测碰撞
    /// </summary>
    public class PropsMushRoom : MonoBehaviour
    {
        //控制类
        private MushRoom mMushRoom;
        //可以反弹的物体层
        [SerializeField, Tooltip("可以反弹的物体层")]
        private LayerMask mLayerMask;

        void Start()
        {
            mMushRoom = transform.GetComponentInParent<MushRoom>();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Layer test: for an object on layer 8, 1 << 8 is 256, and the object is skipped
            // unless bit 8 is set in mLayerMask.
            LayerMask _curlayer = 1 << other.gameObject.layer;
            if ((_curlayer & mLayerMask) == 0)
                return;
            UnitControl _control = other.transform.GetComponentInParent<UnitControl>();
            // Only Free missiles are marked BS_Dead. Missiles in any other state fall through to
            // ColliderObj like other objects.
            if(_control.itemType == ItemType.Props && _control.GetComponent<PropsBase>().getCurType() == PropsType.PT_Missile &&
                _control.GetComponent<BoomMissile>().GetCurrentState() == MissileState.Free)
            {
                _control.GetComponent<BoomMissile>().boomState = Boom.Boom.BoomState.BS_Dead;
                return;
            }
            mMushRoom.ColliderObj(other.gameObject, other.gameObject.layer);
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            // The same checks run for objects staying in the trigger, but are skipped while this
            // object's UnitControl is carried.
            if (transform.GetComponentInParent<UnitControl>().IsBeCatch)
                return;
            LayerMask _curlayer = 1 << other.gameObject.layer;
            if ((_curlayer & mLayerMask) == 0)
                return;
            UnitControl _control = other.transform.GetComponentInParent<UnitControl>();
            if (_control.itemType == ItemType.Props && _control.GetComponent<PropsBase>().getCurType() == PropsType.PT_Missile &&
                _control.GetComponent<BoomMissile>().GetCurrentState() == MissileState.Free)
            {
                _control.GetComponent<BoomMissile>().boomState = Boom.Boom.BoomState.BS_Dead;
                return;
            }
            mMushRoom.ColliderObj(other.gameObject, other.gameObject.layer);
        }
    }
}
