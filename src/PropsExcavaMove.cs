/*
 * Movement component for the excavator that adds a collider swap and overlap checks. ChangCollider
 * makes the H box collider the movement collider and turns off the H circle. It also swaps the
 * Canpick circle for its polygon and enables the ExcavaDecetor polygon, so the fling detector only
 * fires after the swap.
 */
using UnityEngine;
using FenteDor.Unit.Props;
using FenteDor.Unit;
 
public class PropsExcavaMove: UnitMoveCommon
{
    private PropsExcava mPropsExcava;
    private Collider2D mBoxCollider;

    protected override void Awake()
    {
        base.Awake();
        mBoxCollider = transform.Find("Colliders/H").GetComponent<BoxCollider2D>();
    }
    public void ChangCollider()
    {
        mCollider2D = transform.Find("Colliders/H").GetComponent<BoxCollider2D>();

        transform.Find("Colliders/H").GetComponent<BoxCollider2D>().enabled = true;
        transform.Find("Colliders/H").GetComponent<CircleCollider2D>().enabled = false;
        transform.Find("Colliders/Canpick").GetComponent<CircleCollider2D>().enabled = false;
        transform.Find("Colliders/Canpick").GetComponent<PolygonCollider2D>().enabled = true;
        transform.Find("Colliders/ExcavaDecetor").GetComponent<PolygonCollider2D>().enabled = true;
    }
    public void ChangeAttenuateX()
    {
        AttenuateX = 0;
    }
    public void ChangeRevertVertical()
    {
        CanRevertVertical = false;
    }
    /// <summary>
    /// Returns true when the cached H box collider overlaps any collider on the _blockEmptyMask
    /// layers; a one-slot buffer is enough because only whether the count is above zero matters.
    /// </summary>
    public bool CheckDecetor()
    {
        Collider2D collider = mBoxCollider;
        ContactFilter2D contactFilter2D = new ContactFilter2D();
        contactFilter2D.SetLayerMask(_blockEmptyMask);
        Collider2D[] results = new Collider2D[1];
        int count = collider.OverlapCollider(contactFilter2D, results);
        return count > 0;
    }
    /// <summary>
    /// Runs the same overlap test as CheckDecetor on the same box collider.
    /// </summary>
    public bool CheckCirCollider()
    {
        Collider2D collider = mBoxCollider;
        ContactFilter2D contactFilter2D = new ContactFilter2D();
        contactFilter2D.SetLayerMask(_blockEmptyMask);
        Collider2D[] results = new Collider2D[1];
        int count = collider.OverlapCollider(contactFilter2D, results);
        return count > 0;
    }
}
