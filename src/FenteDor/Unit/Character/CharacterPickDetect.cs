/*
 * Trigger sensor on a character that reports objects on layer 18 entering and leaving its area to
 * the parent UnitCatch. canCatch switches this reporting off.
 */
using UnityEngine;

namespace FenteDor.Unit.Character
{
    public class CharacterPickDetect : MonoBehaviour
    {
        int _mesk;
        int selfID;
        UnitCatch mCatch;

        public bool canCatch = true;

        private void OnEnable()
        {
            // Bitmask for layer 18. It is only tested against zero, so the checks below just drop
            // calls that arrive before OnEnable.
            _mesk = 1 << GameDefine.layer_canPickUp;

            mCatch = GetComponentInParent<UnitCatch>();
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (!canCatch)
            {
                return;
            }

            if (_mesk == 0)
                return;
            var targetObj = collision.gameObject;
            if (targetObj.layer == GameDefine.layer_canPickUp)
            {
                UnitControl targetControl = targetObj.GetComponentInParent<UnitControl>();
                mCatch.characterPickDetectIn(targetControl);
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (!canCatch)
            {
                return;
            }

            if (_mesk == 0)
                return;
            var targetObj = collision.gameObject;
            if (targetObj.layer == GameDefine.layer_canPickUp)
            {
                UnitControl targetControl = targetObj.GetComponentInParent<UnitControl>();
                // Exit is reported only when a UnitControl is found, while entry passes on
                // whatever GetComponentInParent returned. While canCatch is false, exits are
                // dropped as well as entries.
                if (targetControl != null)
                {
                    mCatch.characterPickDetectOut(targetControl);
                }
            }
        }
    }
}
