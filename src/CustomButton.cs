/*
 * Moves a floating on-screen button to where a new touch lands and fires its press handler. Each
 * frame Update asks isTouchOverJoystickArea for a touch that began this frame inside the
 * configured area, and isScreenPointOverArea converts that screen point into canvas-local
 * coordinates. GetFirstUIElement then raycasts the UI at the point, and the button reacts only
 * when nothing is hit or the topmost hit is a touch pad or area element. Awake must run first
 * because the cached rect and canvas feed both steps.
 */
using UnityEngine;

using Foundation.Tasks;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using PathologicalGames;

public class CustomButton : MonoBehaviour
{
    /// <summary>
    /// Picks which part of the canvas accepts touches; UserDefined is never matched here.
    /// </summary>
    public ETCJoystick.JoystickArea joystickArea;
    /// <summary>
    /// Invoked without a null check whenever a qualifying touch begins, so it must be assigned
    /// before any touch arrives.
    /// </summary>
    public ETCButton.OnDownHandler onDown;

    protected RectTransform cachedRectTransform;
    /// <summary>
    /// Nearest Canvas on this object or its parents; its rect defines the local space used both for
    /// the area test and for repositioning.
    /// </summary>
    protected Canvas cachedRootCanvas;
    
    // caches used for the UI raycasting
    private UnityEngine.EventSystems.EventSystem uiEventSystem;
    private PointerEventData uiPointerEventData;
    /// <summary>
    /// Reused across raycasts so no list is allocated per frame; RaycastAll fills it sorted, so
    /// index 0 is the topmost hit.
    /// </summary>
    private List<RaycastResult> uiRaycastResultCache = new List<RaycastResult>();

    void Awake()
    {
        cachedRectTransform = this.transform as RectTransform;
        cachedRootCanvas = this.transform.GetComponentInParent<Canvas>();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        // Handle the position of the button (use when the button transform parent on ETCCanvas)
        Vector2 localPosition = Vector2.zero;
        Vector2 pressScreenPosition = Vector2.zero;
        
        if (isTouchOverJoystickArea(ref localPosition, ref pressScreenPosition))
        {
            // A touch landing on another button hits that button first, so this one stays put; a
            // touch over empty space or a touch pad moves it.
            GameObject _go = GetFirstUIElement(pressScreenPosition);
            if(_go == null || (_go != null && _go.GetComponent<ETCTouchPad>()) || (_go != null && _go.GetComponent<ETCArea>()))
            {
                onDown();
                // The canvas-local point is written as the anchored position, which lines up with
                // the touch when the button sits directly under the canvas.
                cachedRectTransform.anchoredPosition = localPosition;
            } 
        }
    }

    protected GameObject GetFirstUIElement (Vector2 position)
    {
        // Returns null when no EventSystem is active or nothing is hit; a new pointer event is
        // built on every call.
        uiEventSystem = UnityEngine.EventSystems.EventSystem.current;
        if (uiEventSystem != null)
        {
            uiPointerEventData = new PointerEventData(uiEventSystem);
            uiPointerEventData.position = position;
            uiEventSystem.RaycastAll(uiPointerEventData, uiRaycastResultCache);
            if (uiRaycastResultCache.Count > 0)
            {
                return uiRaycastResultCache[0].gameObject;
            }else {
                return null;
            }
        }else{
            return null;
        }
    }

    private int GetTouchCount()
    {
        return Input.touchCount;
    }

    private bool isTouchOverJoystickArea(ref Vector2 localPosition, ref Vector2 screenPosition)
    {
        // Scans touches in order and stops at the first one that began this frame inside the area;
        // once a began touch is seen, its position is kept for the rest of the scan. Returns false
        // when no touch began, leaving screenPosition at zero.
        bool isOverArea = false;
        bool isTouchDown = false;
        screenPosition = Vector2.zero;
        
        int _int_list_count = this.GetTouchCount();
        for (int _int_list_count_i = 0; _int_list_count_i < _int_list_count && !isOverArea; _int_list_count_i++)
        {
            Touch _touch = UnityEngine.Input.GetTouch(_int_list_count_i);
            if(_touch.phase == TouchPhase.Began)
            {
                screenPosition = UnityEngine.Input.GetTouch(_int_list_count_i).position;
                isTouchDown = true;
            }
            
            // check if the touch as begun on the joystick area
            if (isTouchDown && this.isScreenPointOverArea(screenPosition, ref localPosition))
            {
                isOverArea = true;
            }
        }
        
        return isOverArea;
    }
    
    private bool isScreenPointOverArea (Vector2 screenPosition, ref Vector2 localPosition)
    {
        bool isOverArea = false;
        // Points are converted with a null camera, which matches a screen-space overlay canvas; a
        // failed conversion counts as outside.
        if (this.joystickArea != ETCJoystick.JoystickArea.UserDefined)
        {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(cachedRootCanvas.rectTransform(), screenPosition, null, out localPosition))
            {
                // Each area is a half or quadrant around the canvas pivot: with Left, a touch at
                // local x = -120 matches, while x = 0 exactly matches neither Left nor Right.
                switch (this.joystickArea)
                {
                    case ETCJoystick.JoystickArea.Left:
                        if (localPosition.x < 0f)
                        {
                            isOverArea = true;
                        }
                        break;
                    case ETCJoystick.JoystickArea.Right:
                        if (localPosition.x > 0f)
                        {
                            isOverArea = true;
                        }
                        break;
                    case ETCJoystick.JoystickArea.FullScreen:
                        isOverArea = true;
                        break;
                    case ETCJoystick.JoystickArea.TopLeft:
                        if (localPosition.y > 0f && localPosition.x < 0f)
                        {
                            isOverArea = true;
                        }
                        break;
                    case ETCJoystick.JoystickArea.Top:
                        if (localPosition.y > 0f)
                        {
                            isOverArea = true;
                        }
                        break;
                    case ETCJoystick.JoystickArea.TopRight:
                        if (localPosition.y > 0f && localPosition.x > 0f)
                        {
                            isOverArea = true;
                        }
                        break;
                    case ETCJoystick.JoystickArea.BottomLeft:
                        if (localPosition.y < 0f && localPosition.x < 0f)
                        {
                            isOverArea = true;
                        }
                        break;
                    case ETCJoystick.JoystickArea.Bottom:
                        if (localPosition.y < 0f)
                        {
                            isOverArea = true;
                        }
                        break;
                    case ETCJoystick.JoystickArea.BottomRight:
                        if (localPosition.y < 0f && localPosition.x > 0f)
                        {
                            isOverArea = true;
                        }
                        break;
                }
            }
        }
        return isOverArea;
    }
}
