/*
 * Animates a main-menu button. It grows to mScaleTo times its starting scale when selected or
 * hovered, shrinks back when deselected or left, and plays a press effect on click or submit.
 * Handlers are attached to the EventTriggerListener in OnEnable and detached in OnDisable. Update
 * catches EventSystem selections that arrived without a select event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FenteDor.UI
{
    public class MainMenuButton : MonoBehaviour
    {

        DG.Tweening.DOTweenAnimation mPressAni;
        DG.Tweening.DOTweenAnimation mBlinkAni;

        RectTransform mRT;

        [SerializeField]
        [Tooltip("是否需要做特殊处理")]
        private bool mSpecialSoultion;

        public SpecialType mSpecialType;

        [SerializeField]
        [Tooltip("缩放比例")]
        private float mScaleTo = 1.18f;

        [SerializeField]
        [Tooltip("缩放时间")]
        private float mScaleDuration = 0.1f;

        /// <summary>
        /// Taken from the x scale in Awake and written to both x and y; z is always set to 1.
        /// </summary>
        float mDefaultScale;

        // Use this for initialization
        void Awake()
        {

            // Both tweens sit under a PressAni child, which starts hidden until a click shows it.
            mPressAni = transform.Find("PressAni").GetComponent<DG.Tweening.DOTweenAnimation>();
            mBlinkAni = transform.Find("PressAni/BlinkImage").GetComponent<DG.Tweening.DOTweenAnimation>();

            mPressAni.gameObject.SetActive(false);

            mRT = GetComponent<RectTransform>();
            mDefaultScale = mRT.localScale.x;
        }

        void OnEnable()
        {
            // Each enable starts at the default scale, whatever scale the last tween left.
            mRT.localScale = new Vector3(mDefaultScale,mDefaultScale,1);
            EventTriggerListener.Get(gameObject).OnSelected += onSelected;
            EventTriggerListener.Get(gameObject).OnEnter += onSelected; 

            EventTriggerListener.Get(gameObject).OnDeSelected += onDeSelected;
            EventTriggerListener.Get(gameObject).OnExit += onDeSelected;

            EventTriggerListener.Get(gameObject).OnClick += onClicked;
            EventTriggerListener.Get(gameObject).OnSubimt += onClicked; 


        }

        void Update()
        {
            // When the EventSystem already selects this button but no select event reached
            // onSelected, this applies the grow once. mIsSelected then stops it from repeating
            // every frame.
            if(!mIsSelected && EventSystem.current.currentSelectedGameObject == gameObject)
            {
                onSelected(gameObject);
            }
        }

        void OnDisable()
        {
            EventTriggerListener.Get(gameObject).OnSelected -= onSelected;
            EventTriggerListener.Get(gameObject).OnEnter -= onSelected;

            EventTriggerListener.Get(gameObject).OnDeSelected -= onDeSelected;
            EventTriggerListener.Get(gameObject).OnExit -= onDeSelected;

            EventTriggerListener.Get(gameObject).OnClick -= onClicked;
            EventTriggerListener.Get(gameObject).OnSubimt -= onClicked;

            // Cleared so that Update's catch-up check works again after the next enable.
            mIsSelected = false;
            // A Start-type special button also disables this component. Reactivating the object
            // then runs neither OnEnable nor Update until something sets enabled again.
            if(mSpecialSoultion)
            {
                switch(mSpecialType)
                {
                    case SpecialType.Start:
                        this.enabled = false;
                        break;
                }
            }
        }

        bool mIsSelected;

        public bool ChangeSpecialState
        {
            get
            {
                return mSpecialSoultion;
            }
            set
            {
                mSpecialSoultion = value;
            }
        }

        void onSelected(GameObject go)
        {
            // With the defaults, a scale of 1 grows to 1.18 over 0.1 seconds.
            mRT.DOScale(new Vector3(mScaleTo * mDefaultScale,mScaleTo * mDefaultScale,1),mScaleDuration);
            mIsSelected = true;
        }

        void onDeSelected(GameObject go)
        {
            mRT.DOScale(new Vector3(mDefaultScale,mDefaultScale,1),mScaleDuration);
            mIsSelected = false;
        }

        /// <summary>
        /// Hides the press effect and snaps back to the default scale.
        /// </summary>
        public void onComplete()
        {
            mPressAni.gameObject.SetActive(false);
            mRT.localScale = new Vector3(mDefaultScale, mDefaultScale, 1);
        }

        void onClicked(GameObject go)
        {
            mPressAni.gameObject.SetActive(true);
            // Restarting both tweens replays the press effect from its start.
            mPressAni.DORestart(false);
            mBlinkAni.DORestart(false);
        }

        public enum SpecialType
        {
            None,
            Start
        }
    }
}
