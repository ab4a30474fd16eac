/*
 * Handles the two trigger zones of a magnet, chosen by type. The outer Dector zone pulls
 * non-player units toward the magnet at speed 15. The inner Magnet zone, on the host only,
 * attaches units to the magnet's holder and announces the attach. Carried units are released from
 * their carrier first, and pre-warmed units are left alone after that release.
 */
using FenteDor.Net;
using FenteDor.Unit.Character;
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public class PropsMagnetDetector : MonoBehaviour
    {
        public MagnetDectorType type;

        private PropsMagnet mPropsMagnet;

        private void Awake()
        {
            mPropsMagnet = GetComponentInParent<PropsMagnet>();
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            UnitControl unit = collider.GetComponentInParent<UnitControl>();
            if (unit.itemType == ItemType.Player)
            {
                return;
            }

            // 处理被吸引对象的抓取状态
            if (unit.IsBeCatch)
            {
                unit.CatchParentObj.GetComponent<UnitCatch>( ).clearCatchState ( ) ;
                unit.SetCatch ( false , null , null ) ;
            }

            if (unit.IsPreWarm)
            {
                return;
            }

            UnitMoveCommon unitMoveCommon = (UnitMoveCommon) unit.mUnitMovebase;
            if (type == MagnetDectorType.Dector)
            {

                // The pull points from the unit to this detector and is scaled to 15, e.g. a unit
                // directly to the left gets (15, 0).
                Vector2 speed = (transform.position - collider.transform.position).normalized * 15f;
                unitMoveCommon.setMagicState(true, speed);
                mPropsMagnet.AddCommon(type, unitMoveCommon);
            }
            else
            {
                if (CustomSteamClient.Instance.isHost())
                {
                    mPropsMagnet.AddCommon(type, unitMoveCommon);
                    unitMoveCommon.setMagicState(true, Vector2.zero);
                    // Parenting to the holder makes the unit move with the holder, and its local
                    // position under the holder is sent with the attach event.
                    unitMoveCommon.transform.parent = mPropsMagnet.MagnetHolder();
                    mPropsMagnet.ChangeState(unitMoveCommon);
                    CustomSteamClient.Instance.sendPropsAttachEvent(unit.identify, unit.transform.localPosition, mPropsMagnet.GetComponent<UnitControl>().identify);
                }
            }
        }


        public enum MagnetDectorType
        {
            Dector,
            Magnet
        }
    }
}
