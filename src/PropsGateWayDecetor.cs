/*
 * Teleports units that stay in this gateway's trigger to the first linked gateway in
 * propsGateWatList, and only on the host. Each arriving unit is added to the destination's
 * mMoveInList, so the destination's detector ignores it until it leaves. This keeps units from
 * bouncing straight back, and OnTriggerExit2D later clears that entry and the player's gateway
 * flags.
 */
using FenteDor.Net;
using FenteDor.Unit;
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;

public class PropsGateWayDecetor : MonoBehaviour
{
    private PropsGateWay mPropsGateWay;
    private UnitControl  mUnitControl;
    private void Awake()
    {
        mPropsGateWay = transform.GetComponentInParent<PropsGateWay>();
        mUnitControl  = transform.GetComponentInParent<UnitControl>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!CustomSteamClient.Instance.isHost())
        {
            return;
        }

        UnitMoveCommon unitMoveCommon = collision.GetComponentInParent<UnitMoveCommon>();
        // A unit being carried is not teleported on its own.
        if (unitMoveCommon == null || unitMoveCommon.IsBeCatch) return;
        if (mPropsGateWay.propsGateWatList.Count == 0)
        {
            return;
        }

        // Units that just arrived through another gateway stay where they are until they exit this
        // one.
        if (mPropsGateWay.mMoveInList.Contains(unitMoveCommon.gameObject))
        {
            return;
        }

        UnitControl unitControl = collision.GetComponentInParent<UnitControl>();
        if (unitControl.itemType == ItemType.Player)
        {
            unitControl.transform.GetComponent<CharacterCatch>().BeGateWay = true;
            mPropsGateWay.SavePlayerList(unitControl, true);
        }

        // The unit is registered at the destination before it is moved, so the destination's stay
        // callback skips it.
        mPropsGateWay.propsGateWatList[0].mMoveInList.Add(unitMoveCommon.gameObject);
        mUnitControl.playAudio(PlayerAudioType.Snd_chuansong);
        Vector3 pos = mPropsGateWay.propsGateWatList[0].transform.position;
        // Places the unit 0.86 above the destination and then subtracts the unit's render offset,
        // so its rendered body lands at that height.
        pos.y += 0.86f;
        pos.y -= unitMoveCommon.GetComponent<UnitControl>().getRenderPosition().y;
        unitMoveCommon.SetPosition(pos);

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!CustomSteamClient.Instance.isHost())
        {
            return;
        }
        UnitMoveCommon         unitMoveCommon = collision.GetComponentInParent<UnitMoveCommon>();
        UnitControl            unitControl    = collision.GetComponentInParent<UnitControl>();
        if (unitMoveCommon == null) return;

        if (mPropsGateWay.mMoveInList.Contains(unitMoveCommon.gameObject))
        {
            mPropsGateWay.mMoveInList.Remove(unitMoveCommon.gameObject);
        }

        if (unitControl.itemType == ItemType.Player)
        {
            unitControl.transform.GetComponent<CharacterCatch>().BeGateWay = false;
            mPropsGateWay.SavePlayerList(unitControl, false);
        }
    }
}
