/*
 * Trigger detector for a BoomGungun on this object or a parent. While that bomb is in BS_Normal, a
 * collider on a layer in the bomb's enemy mask moves it to BS_PreBoom.
 */
using UnityEngine;
using FenteDor.Unit.Boom;
public class BommGungunDecetor : MonoBehaviour {
    BoomGungun mGun;
    LayerMask mExpoled;
   
    void Awake () {
        mGun = transform.GetComponentInParent<BoomGungun>();
        // The mask is read once here, so later changes to the bomb's mask are not seen.
        mExpoled = mGun.getEnermyMask();
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (mGun.boomState!=Boom.BoomState.BS_Normal)
        {
            return;
        }
        // Turns the layer number into its mask bit: layer 8 becomes 256.
        LayerMask detByMask = 1 << collision.transform.gameObject.layer;
        if ((mExpoled &  detByMask )== 0)
        {
            return;
        }
        mGun.boomState = Boom.BoomState.BS_PreBoom;
    }
}
