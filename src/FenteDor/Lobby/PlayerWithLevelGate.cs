/*
 * Animates a character into and out of a gate. playerEnter puts the character under this object,
 * then spins and shrinks this object. playerLeave detaches the character, spins it back to full
 * scale, restores its old parent, throws it upward, tells the parent GateTrigger and destroys this
 * object. playerEnter must run first, because playerLeave uses the player and parent it stores.
 */
using UnityEngine;
using FenteDor.Unit.Character;
using FenteDor.Unit;
using DG.Tweening;

namespace FenteDor.Lobby
{
    //大厅的发射门
    public class PlayerWithLevelGate : MonoBehaviour
    {
        private Transform mPlayer;
        private Transform mPlayerOldParent;

        /// <summary>
        /// True from playerEnter until the shrink completes; read through isEntering.
        /// </summary>
        private bool mEntering = false;

        //播放进入门动画
        public void playerEnter(Transform player, float duration)
        {
            mEntering = true;
            mPlayerOldParent = player.parent;
            mPlayer = player;
            mPlayer.parent = transform;
            // Six full turns over the duration at constant speed, while the shrink to zero runs
            // alongside.
            transform.DOLocalRotate(new Vector3(0, 0, 360*6), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(1);
            transform.DOScale(0, duration).SetEase(Ease.Linear).OnComplete(()=>
            {
                mEntering = false;
            });

        }

        public void playerLeave(float duration, UnitControl playerControl)
        {
            mPlayer.parent = transform.parent;
            // The Render child's height is zeroed during the spin, and its y is restored when the
            // spin ends.
            var trans = mPlayer.Find("Render");
            float y = 0;
            if (trans != null)
            {
                y = trans.localPosition.y;
                trans.localPosition = Vector3.zero;
            }
            mPlayer.DOScale(Vector3.one, duration);
            mPlayer.DORotate(new Vector3(0, 0, 360 * 5), duration, RotateMode.LocalAxisAdd).OnComplete(() =>
            {
                if (trans != null)
                {
                    trans.localPosition = new Vector3(trans.localPosition.x, y, trans.localPosition.z);
                }

                mPlayer.parent = mPlayerOldParent;
                // Returns control to the unit and throws it straight up with speed (0,5). The gate
                // then releases the character, and this object is destroyed.
                playerControl.playerInGate(false);
                playerControl.mUnitMovebase.BeThrow(true);
                playerControl.mUnitMovebase.SetBoomEffectSpeed(new Vector2(0, 5));
                GateTrigger gt = GetComponentInParent<GateTrigger>();
                if (gt != null)
                {
                    gt.leaveGate(playerControl.GetComponent<CharacterBase>());
                }
                Destroy(gameObject);
            });
        }

        public bool isEntering()
        {
            return mEntering;
        }
    }
}
