/*
 * Plays UI sounds for a button through AudioManager. Selection or pointer enter plays the select
 * sound, and click or submit plays the click sound. Handlers are added on enable and removed on
 * disable, so re-enabling does not stack them.
 */
using UnityEngine;

namespace FenteDor.UI
{
    public class ButtonAudio : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("点击按钮")]
        private UIAudioType mClickAudio;
        [SerializeField]
        [Tooltip("是否在一开始就播放")]
        private bool mStartPlay = false;
        /// <summary>
        /// Set on each enable when mStartPlay is true. It silences only the first select or enter
        /// that follows.
        /// </summary>
        private bool mBackChange = false;
        [SerializeField]
        private UIAudioType mSelectAudio = UIAudioType.snd_select;

        void OnEnable()
        {
            if (mStartPlay)
                mBackChange = true;
            EventTriggerListener.Get(gameObject).OnSelected += onSelected;
            EventTriggerListener.Get(gameObject).OnEnter += onSelected;
            EventTriggerListener.Get(gameObject).OnClick += onClicked;
            EventTriggerListener.Get(gameObject).OnSubimt += onClicked;
        }

        void OnDisable()
        {
            EventTriggerListener.Get(gameObject).OnSelected -= onSelected;
            EventTriggerListener.Get(gameObject).OnEnter -= onSelected;
            EventTriggerListener.Get(gameObject).OnClick -= onClicked;
            EventTriggerListener.Get(gameObject).OnSubimt -= onClicked;
        }

        void onSelected(GameObject go)
        {
            // With mStartPlay on, the first select after an enable is consumed here silently, and
            // the second one plays mSelectAudio.
            if (mStartPlay && mBackChange)
            {
                mBackChange = false;
                return;
            }
            MonoSingleton<AudioManager>.Instance.uiAudio(mSelectAudio);
        }

        void onClicked(GameObject go)
        {
            MonoSingleton<AudioManager>.Instance.uiAudio(mClickAudio);
        }
    }
}
