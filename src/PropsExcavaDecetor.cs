/*
 * While the excavator is open and not carried, flings each uncarried unit that enters this trigger
 * away from mCenter and upward, with a speed taken from the excavator's own x speed.
 */
using UnityEngine;
using FenteDor.Unit.Props;
using FenteDor.Unit;
using FenteDor.Level;

public class PropsExcavaDecetor: MonoBehaviour
{
    private PropsExcava mPropsExcava;
    public Transform mCenter;
    private UnitMoveCommon mUnitMoveCommon;

    void Awake()
    {
        mPropsExcava = transform.GetComponentInParent<PropsExcava>();
        mUnitMoveCommon = transform.GetComponentInParent<UnitMoveCommon>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(mPropsExcava.ExcavaCurState == ExcavaState.Lock ||mUnitMoveCommon.IsBeCatch)
        {
            return;
        }
        UnitMoveCommon otherMove = collision.GetComponentInParent<UnitMoveCommon>();
        //过滤掉排好的炸药，免得误判
        if (otherMove == null || otherMove.IsBeCatch)
        {
            return;
        }

        Vector3 difference = collision.transform.position - mCenter.position;

        Vector3 normalized;
        normalized = difference.normalized;
        // The y part is made positive so that targets below the center are still thrown upward.
        Vector3 pos = new Vector3(normalized.x, Mathf.Abs(normalized.y),0);
        UnitControl otherControl = otherMove.GetComponent<UnitControl>();
        otherMove.BeThrow(true);
        float xPabs = 0;

        Vector2 fall = mUnitMoveCommon.getFallSpeed();
        xPabs = Mathf.Abs(fall.x);
        // With an excavator x speed of 10 and a direction of (0.6, 0.8), the result is (9, 17); a
        // stopped excavator gives (0, 5).
        Vector2 speed = new Vector2(pos.x * xPabs * 1.5f, pos.y * xPabs * 1.5f + 5);
        // Players receive the speed through their move component, and other items through their
        // control.
        if (otherControl.itemType== ItemType.Player)
        {
            otherMove.SetBoomEffectSpeed(speed);

        }
        else
        {
            otherControl.setBoomEffectSpeed(speed);
        }
    }
}
