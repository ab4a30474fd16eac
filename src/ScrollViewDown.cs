/*
 * Keeps the selected row of an option list inside a four-row visible window. Rows are the children
 * of the first grandchild and are gathered on enable. Each selection, wheel step or arrow click
 * moves Content by 100 units, which is one row. mViewList holds the four visible rows; OnSelected
 * updates it, and so does valueChange, which also shows or hides the up and down arrows.
 * ScrollRect's own wheel handling is replaced by polling in Update while the pointer is over the
 * view, and disabling restores Content's starting position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollViewDown : ScrollRect, IPointerEnterHandler ,IPointerExitHandler
{
    private GameObject mParent;
    private List<GameObject> mChildList = new List<GameObject>();
    private List<GameObject> mViewList = new List<GameObject>();
    /// <summary>
    /// 1-based position of the last selected row, as returned by GetListIndex; 1 means the first
    /// row.
    /// </summary>
    private int mLastIndex =1;
    private GameObject mUpArrow;
    private GameObject mDownArrow;
    private GameObject mContent;
    /// <summary>
    /// Content's local position captured on enable and written back on disable, so each opening
    /// starts from the same place.
    /// </summary>
    private Vector3 mStartConten;
    /// <summary>
    /// Set between a non-mouse drag start and its end; while set, OnSelected leaves the window and
    /// Content alone.
    /// </summary>
    private bool isDrag;
    private bool isEnter;

    private bool isOne = true;
    protected override void Awake()
    {
        base.Awake();
        mUpArrow = transform.Find("UpArrow").gameObject;
        mDownArrow = transform.Find("DownArrow").gameObject;
        // Parent of the option rows; its children, in order, are the rows that every index in this
        // class refers to.
        mParent = transform.GetChild(0).GetChild(0).gameObject;
        mContent = transform.Find("Viewport/Content").gameObject;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        mStartConten = mContent.transform.localPosition;
        mLastIndex = 1;
        mViewList.Clear();
        mChildList.Clear();
        Vector3 startPos = mContent.transform.localPosition;

        // Rows are appended to mChildList in child order and each gets the OnSelected handler;
        // only rows 0 to 3 start in the visible window, matching mLastIndex = 1.
        for (int i = 0; i < mParent.transform.childCount; i++)
        {
            mChildList.Add(mParent.transform.GetChild(i).gameObject);
            EventTriggerListener.Get(mChildList[i]).OnSelected -= OnSelected;
            EventTriggerListener.Get(mChildList[i]).OnSelected += OnSelected;
            if (i <= 3)
                mViewList.Add(mChildList[i]);
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        // 关闭的时候Content的值设置到设置之前的位置
        mContent.transform.localPosition = mStartConten;
        // Arrows return to the top-of-list state: up arrow hidden, down arrow shown.
        mUpArrow.gameObject.SetActive(false);
        mDownArrow.gameObject.SetActive(true);
    }
    /// <summary>
    /// 获取按钮List的位置
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private int GetListIndex(GameObject obj)
    {
        // Adds 1 so the first row is 1, matching mLastIndex; a row not in the list gives 0.
        return mChildList.IndexOf(obj) + 1;
    }

    private void OnSelected(GameObject obj)
    {
        if(isDrag)
        {

            return;
        }
        // Moving to a later row outside the window slides the window down by one: its first entry
        // is dropped, the row is appended and Content rises 100 units. Example: window rows 0-3
        // and last index 4; selecting row 4 (index 5) gives window 1-4 and Content y +100.
        if ((GetListIndex(obj) - mLastIndex) > 0)
        {
            if (mViewList.Contains(obj))
            {
            }
            else
            {
                mViewList.RemoveAt(0);
                mViewList.Add(obj);
                Vector3  mpos = mContent.transform.localPosition;
                mContent.transform.localPosition = new Vector3(mpos.x, mpos.y + 100, mpos.z);
            }
        }
        else if (GetListIndex(obj) - mLastIndex < 0)
        {
            // Moving to an earlier row outside the window drops its last entry (slot 3), inserts
            // the row first and lowers Content 100 units. Equal indices change nothing but
            // mLastIndex.
            if (mViewList.Contains(obj))
            {
            }
            else
            {
                mViewList.RemoveAt(3);
                mViewList.Insert(0, obj);
                Vector3 mpos = mContent.transform.localPosition;
                mContent.transform.localPosition = new Vector3(mpos.x, mpos.y - 100, mpos.z);
            }
        }


		// Recorded in every non-drag case, including when the row was already visible, so the next
		// selection is compared against it.
		mLastIndex = GetListIndex(obj);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Drags from the left, right or middle mouse button return here, before the base handler,
        // so they neither move Content nor set isDrag nor send the event.
        if (eventData.button == PointerEventData.InputButton.Left || eventData.button == PointerEventData.InputButton.Right || eventData.button == PointerEventData.InputButton.Middle)
        {
            return;
        }
        base.OnBeginDrag(eventData);
        isDrag = true; 
        // CustomSettingKey is sent "true" at drag start and "false" at drag end; SmallPage sends
        // the same event around its key prompt.
        Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.CustomSettingKey, "true");
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left || eventData.button == PointerEventData.InputButton.Right || eventData.button == PointerEventData.InputButton.Middle)
        {
            return;
        }
        base.OnDrag(eventData);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left || eventData.button == PointerEventData.InputButton.Right || eventData.button == PointerEventData.InputButton.Middle)
        {
            return;
        }
        base.OnEndDrag(eventData);
        isDrag = false;
        Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.CustomSettingKey, "false");
    }

    /// <summary>
    /// 鼠标滑动上下控制选项
    /// </summary>
    /// <param name="i"></param>
    private void OnScrollWheel(int i)
    {
        // Update supplies the step: 1 moves Content 100 units down and selects the previous row,
        // -1 moves it 100 up and selects the next row while the current index is below 7. Content
        // moves even when nothing is selected, because the null check comes after the move.
        switch (i)
        {
            case 1:
                Vector3 mTmp = mContent.transform.localPosition;
                mContent.transform.localPosition = new Vector3(mTmp.x, mTmp.y  - 100, mTmp.z);
                GameObject select = EventSystem.current.currentSelectedGameObject;
                if (select == null) return;
                int mIndex = mChildList.IndexOf(select);
                if (mIndex >= 1)
                {
                    EventSystem.current.SetSelectedGameObject(mChildList[mIndex -1]);
                }
                break;
            case -1:
                Vector3 mTmp1 = mContent.transform.localPosition;
                mContent.transform.localPosition = new Vector3(mTmp1.x, mTmp1.y + 100, mTmp1.z);
                GameObject select1= EventSystem.current.currentSelectedGameObject;
                if (select1 == null) return;
                int mIndex1 = mChildList.IndexOf(select1);
                if (mIndex1 <7)
                {
                    EventSystem.current.SetSelectedGameObject(mChildList[mIndex1 + 1]);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Left empty so ScrollRect does not scroll on the wheel itself; Update and OnScrollWheel
    /// scroll in fixed one-row steps instead.
    /// </summary>
    public override void OnScroll(PointerEventData data)
    {
    }
    /// <summary>
    /// 可视区域列表 和上下滑动箭头
    /// </summary>
    /// <param name="v"></param>
    public void valueChange(float v)
    { 
        // 第0个位置 
        if ( v >= 0.8f )
        {
            // Bands of v choose a window of four consecutive rows and the arrow states. 0.8 and
            // above gives rows 0-3 with no up arrow, each lower band starts one row later, and
            // below 0.1 down to 0 gives rows 4-7 with no down arrow. Example: v = 0.6 lies in 0.56
            // to 0.8, so rows 1-4 with both arrows. Negative v matches no band and changes
            // nothing.
            mViewList.Clear();
            mViewList.Add(mChildList[0]);
            mViewList.Add(mChildList[1]);
            mViewList.Add(mChildList[2]);
            mViewList.Add(mChildList[3]);
            mUpArrow.gameObject.SetActive(false);
            mDownArrow.gameObject.SetActive(true);
        }
        else if(v <0.8f && v >= 0.56f)
        {
            mViewList.Clear();
            mViewList.Add(mChildList[1]);
            mViewList.Add(mChildList[2]);
            mViewList.Add(mChildList[3]);
            mViewList.Add(mChildList[4]);
            mUpArrow.gameObject.SetActive(true);
            mDownArrow.gameObject.SetActive(true);
        }
        else if (v < 0.56 && v >= 0.26f)
        {
            mViewList.Clear();
            mViewList.Add(mChildList[2]);
            mViewList.Add(mChildList[3]);
            mViewList.Add(mChildList[4]);
            mViewList.Add(mChildList[5]);
            mUpArrow.gameObject.SetActive(true);
            mDownArrow.gameObject.SetActive(true);
        }
        else if (v < 0.26 && v >= 0.1f)
        {
            mViewList.Clear();
            mViewList.Add(mChildList[3]);
            mViewList.Add(mChildList[4]);
            mViewList.Add(mChildList[5]);
            mViewList.Add(mChildList[6]);
            mUpArrow.gameObject.SetActive(true);
            mDownArrow.gameObject.SetActive(true);
        }
        else if (v < 0.1f && v >= 0)
        {
            mViewList.Clear();
            mViewList.Add(mChildList[4]);
            mViewList.Add(mChildList[5]);
            mViewList.Add(mChildList[6]);
            mViewList.Add(mChildList[7]);
            mUpArrow.gameObject.SetActive(true);
            mDownArrow.gameObject.SetActive(false);
        }
    }
    private void Update()
    {
        if(isEnter)
        {
            // The wheel is read only while the pointer is over the view. The axis is scaled by 10
            // and truncated: 0.1 gives 1 and -0.1 gives -1. Smaller values give 0 and larger ones
            // such as 0.2 give 2; OnScrollWheel ignores both.
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            { 
                float wheel= Input.GetAxis("Mouse ScrollWheel"); 
                int tmp = (int)(wheel *10);
                OnScrollWheel(tmp);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isEnter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isEnter = false;
    }

    private void ArrowClick(int i)
    {
        // Both arrow handlers forward here and only the sign of i matters, so the argument sets
        // the direction, not the handler. Negative raises Content 100 units, positive lowers it
        // and zero does nothing; mViewList and the arrows are left as they are.
        if (i < 0)
        {
            Vector3 mTmp = mContent.transform.localPosition;
            mContent.transform.localPosition = new Vector3(mTmp.x, mTmp.y + 100, mTmp.z);
        }
        if (i > 0)
        {
            Vector3 mTmp = mContent.transform.localPosition;
            mContent.transform.localPosition = new Vector3(mTmp.x, mTmp.y - 100, mTmp.z);
        }

    }
    public void OnClickUpArrow(int i)
    {
        ArrowClick(i);
    }
    public void OnClickDownArrow(int i)
    {
        ArrowClick(i);
    }
}
