/*
 * A lobby gate that fades its child sprites in or out and reports player choices for a room type.
 * Awake caches every child SpriteRenderer and the starting position, and Start fades the gate in.
 * When the gate triggers, it sends a GateChoiceEvent with the room type. show() switches whether
 * the gate can trigger and tweens each sprite's color. A hidden gate is deactivated only when its
 * fade-out finishes, and a shown gate is reactivated at its cached position.
 */
using DG.Tweening;
using UnityEngine;
using FenteDor.UI;
using Rewired;

namespace FenteDor.Lobby
{
    public class RoomGateTrigger : GateTrigger
    {
        public enum RoomType
        {
            Private,
            Public
        }
        [SerializeField]
        [TooltipAttribute("房间类型")]
        RoomType mRoomType = RoomType.Public;
        [SerializeField]
        [TooltipAttribute("显示隐藏时间")]
        float mDuration = 0.3f;
        Vector3 mDefaultPosition;

        SpriteRenderer[] mSpriteRenders;

        protected override void Awake()
        {
            base.Awake();
            mSpriteRenders = GetComponentsInChildren<SpriteRenderer>();
            mDefaultPosition = transform.position;
        }

        void Start()
        {
            show();
        }

        /// <summary>
        /// Sends the player uid, the room type as an int (Private 0, Public 1), the unit's identify
        /// value and the cancel flag.
        /// </summary>
        protected override void onTrigger(string uid, bool cancel = false)
        {
            EventDispatcher.Instance.DispatchEvent(
                new GateChoiceEvent(EventNames.GateChoiceEvent, uid, (int)mRoomType, mUnitControl.identify, cancel));
        }

        public void show(bool show = true)
        {
            Color tmp = Color.white;
            // This flag changes at once, so a gate being hidden stops triggering before its
            // fade-out ends.
            mCanTrigger = show;
            if(!show){
                tmp.a = 0;
            }
            else if(!gameObject.activeSelf) {
                gameObject.SetActive(true);
                transform.position = mDefaultPosition;
            }
            for(int i = 0; i < mSpriteRenders.Length; ++i) {
                // Each renderer gets its own tween and callback. The activeSelf check means only
                // the first fade-out to finish deactivates the object, and a fade-in callback does
                // nothing.
                mSpriteRenders[i].DOKill();
                mSpriteRenders[i].DOColor(tmp, mDuration).OnComplete(() => {
                    if(show) {
                        return;
                    }
                    if(gameObject.activeSelf != show) {
                        gameObject.SetActive(show);
                    }
                });
            }
        }
    }
}
