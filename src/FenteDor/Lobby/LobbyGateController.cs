/*
 * Opens and closes a pair of lobby doors with DOTween animations and swaps light objects to match.
 * open plays both door tweens forward and lights the gate. With autoClose set, it schedules
 * closeDelay, which reverses the doors after mDuration and restores the default lights 0.2 seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
namespace FenteDor.Lobby
{
    public class LobbyGateController : MonoBehaviour
    {
        [SerializeField]
        [TooltipAttribute("开门时间")]
        float mDuration;
        public DOTweenAnimation leftGate;
        public DOTweenAnimation rightGate;
        public Transform leftLight;
        public Transform leftDefaultLight;
        public Transform rightLight;
        public Transform rightDefaultLight;
        public Transform gateLight;

        Coroutine mCloseCoroutine;

        /// <summary>
        /// Starts in the closed look: default lights on, open lights and gate light off.
        /// </summary>
        void Awake()
        {
            leftLight.gameObject.SetActive(false);
            leftDefaultLight.gameObject.SetActive(true);
            rightLight.gameObject.SetActive(false);
            rightDefaultLight.gameObject.SetActive(true);
            gateLight.gameObject.SetActive(false);
        }

        public void open(bool autoClose = true)
        {
            // Stopping a pending close makes a repeated open restart the close timer from zero.
            if(mCloseCoroutine != null)
            {
                StopCoroutine(mCloseCoroutine);
            }
            leftGate.DOPlayForward();
            rightGate.DOPlayForward();
            leftLight.gameObject.SetActive(true);
            leftDefaultLight.gameObject.SetActive(false);
            rightLight.gameObject.SetActive(true);
            rightDefaultLight.gameObject.SetActive(false);
            gateLight.gameObject.SetActive(true);
            if (autoClose)
            {
                mCloseCoroutine = StartCoroutine(closeDelay());
            }
        }

        IEnumerator closeDelay()
        {
            // mDuration counts from the start of the open, not from the end of the door tween.
            yield return new WaitForSeconds(mDuration);
            closeInternal();
            yield return new WaitForSeconds(0.2f);
            leftLight.gameObject.SetActive(false);
            leftDefaultLight.gameObject.SetActive(true);
            rightLight.gameObject.SetActive(false);
            rightDefaultLight.gameObject.SetActive(true);
            gateLight.gameObject.SetActive(false);
            // Clearing the handle lets open skip StopCoroutine once the close has finished.
            mCloseCoroutine = null;
        }

        public void close()
        {
            if(mCloseCoroutine != null)
            {
                StopCoroutine(mCloseCoroutine);
            }
            mCloseCoroutine = StartCoroutine(closeDelay());
        }

        void closeInternal()
        {
            leftGate.DOPlayBackwards();
            rightGate.DOPlayBackwards();
        }
    }
}
