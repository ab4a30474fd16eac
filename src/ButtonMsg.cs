/*
 * Shows the LeftArrow_1 child while this button's GameObject is selected and hides it when
 * deselected or disabled, using EventTriggerListener callbacks. A pointer click is passed to
 * OnClick on the nearest parent GameControllerSetting.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FenteDor.UI;

public class ButtonMsg : MonoBehaviour, IPointerClickHandler
{
    bool isClick;
    float mTime = 0;
    int mClickCount = 0;

    private GameObject mLeftArrow;
    public bool isKey = false;
    void Awake()
    {
        // Requires a direct child named LeftArrow_1, because every selection callback below
        // toggles it.
        mLeftArrow = transform.Find("LeftArrow_1").gameObject;
    }

    void OnEnable()
    {
        EventTriggerListener.Get(gameObject).OnSelected += OnSelected;
        EventTriggerListener.Get(gameObject).OnDeSelected += OnDeSelected;
    }

    void OnDisable()
    {
        EventTriggerListener.Get(gameObject).OnSelected -= OnSelected;
        EventTriggerListener.Get(gameObject).OnDeSelected -= OnDeSelected;
        mLeftArrow.gameObject.SetActive(false);
    }

    void OnSelected(GameObject obj)
    {
        mLeftArrow.gameObject.SetActive(true);
    }

    void OnDeSelected(GameObject obj)
    {
        mLeftArrow.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isClick)
            mTime += Time.deltaTime;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only rows flagged with isKey pass clicks on; for any other row the click does nothing
        // here.
        if (isKey == false)
            return;
        transform.GetComponentInParent<GameControllerSetting>().OnClick();
    }
}
