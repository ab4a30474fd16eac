/*
 * A trigger that passes hits on to the Boom on this object or a parent. When a collider on a layer
 * in that bomb's explode mask enters, it calls findEnermy, which acts only while the bomb is in
 * BS_Normal.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace FenteDor.Unit.Boom
{
    /// <summary>
    /// 引爆炸弹检测
    /// </summary>
    ///
    public class BoomEnermyDetect : MonoBehaviour
    {
        private Boom mBoom;

        LayerMask mExplodeMask;
        #region MonoBehaviour
        private void Awake()
        {
            mBoom = GetComponentInParent<Boom>();
            // The mask is read once here, so later changes to the bomb's mask are not seen.
            mExplodeMask = mBoom.getEnermyMask();
        }
        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
            LayerMask detByMask = 1 << other.transform.gameObject.layer;
            if ((mExplodeMask & detByMask) == 0)
            {
                return;
            }
            mBoom.findEnermy();
        }
        #endregion
    }
}
