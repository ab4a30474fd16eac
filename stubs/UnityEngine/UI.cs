// Stand-in for Unity's uGUI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the
// components and members the game calls. Nothing is drawn; values are kept so game code can read
// them back, and clicks, selection and ExecuteEvents reach the handlers on a GameObject.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject => EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector;
        public MoveDirection moveDir;
    }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button;
        public Vector2 position;
        public Vector2 delta;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public RaycastResult pointerCurrentRaycast;
        public RaycastResult pointerPressRaycast;
        public int clickCount;
        public Vector2 scrollDelta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<ISubmitHandler> submitHandler = (h, e) => h.OnSubmit(e);
        public static EventFunction<ICancelHandler> cancelHandler = (h, e) => h.OnCancel(e);
        public static EventFunction<IMoveHandler> moveHandler = (h, e) => h.OnMove((AxisEventData)e);
        public static EventFunction<ISelectHandler> selectHandler = (h, e) => h.OnSelect(e);
        public static EventFunction<IDeselectHandler> deselectHandler = (h, e) => h.OnDeselect(e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter((PointerEventData)e);
        public static EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit((PointerEventData)e);
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler = (h, e) => h.OnUpdateSelected(e);

        // Calls the function on every enabled component of target that implements T.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            bool handled = false;
            foreach (var c in target.GetComponents<Component>())
            {
                // Only enabled is checked and an exception stops the loop; Unity requires
                // isActiveAndEnabled and logs each handler's exception, then goes on.
                if (c is T h && (!(c is Behaviour b) || b.enabled)) { functor(h, eventData); handled = true; }
            }
            return handled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject mSelected;
        public GameObject currentSelectedGameObject => mSelected;
        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        public bool alreadySelecting { get; private set; }

        /// <summary>
        /// Always true here; Unity reports whether the application has focus.
        /// </summary>
        public bool isFocused => true;

        protected override void OnEnable() { if (current == null) current = this; }
        protected override void OnDisable() { if (current == this) current = null; }

        // Each frame the input module on this object turns input into UI events.
        void Update()
        {
            var module = GetComponent<BaseInputModule>();
            if (current == this && module != null && module.enabled) module.Process();
        }

        // Deselects the old object and selects the new one through their handlers, as Unity does.
        public void SetSelectedGameObject(GameObject selected)
        {
            // A nested call returns silently here; Unity logs an error before returning.
            if (alreadySelecting || selected == mSelected) return;
            alreadySelecting = true;
            var data = new BaseEventData(this);
            ExecuteEvents.Execute(mSelected, data, ExecuteEvents.deselectHandler);
            mSelected = selected;
            ExecuteEvents.Execute(mSelected, data, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }
        /// <summary>
        /// The given data is ignored; Unity passes it to the deselect and select handlers.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData data) => SetSelectedGameObject(selected);

        /// <summary>
        /// Always false here; Unity reports whether the pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;

        // Nothing is drawn, so a UI raycast hits nothing.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }

    // The module's view of input, read through the Unity stand-in's Input.
    public class BaseInput : UIBehaviour
    {
        public virtual bool mousePresent => true;
        public virtual int touchCount => Input.touchCount;
        public virtual Touch GetTouch(int index) => Input.GetTouch(index);
        public virtual float GetAxisRaw(string axisName) => Input.GetAxisRaw(axisName);
        public virtual bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        BaseInput mInput;
        protected EventSystem eventSystem => GetComponent<EventSystem>();
        public BaseInput input => mInput ??= GetComponent<BaseInput>() ?? gameObject.AddComponent<BaseInput>();
        public abstract void Process();

        protected virtual BaseEventData GetBaseEventData() => new BaseEventData(eventSystem);

        // Turns an axis reading into a move direction; shorter than deadZone gives None.
        protected virtual AxisEventData GetAxisEventData(float x, float y, float deadZone)
        {
            var data = new AxisEventData(eventSystem) { moveVector = new Vector2(x, y), moveDir = MoveDirection.None };
            if (new Vector2(x, y).sqrMagnitude < deadZone * deadZone) return data;
            if (Mathf.Abs(x) > Mathf.Abs(y)) data.moveDir = x > 0 ? MoveDirection.Right : MoveDirection.Left;
            else data.moveDir = y > 0 ? MoveDirection.Up : MoveDirection.Down;
            return data;
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        readonly Dictionary<int, PointerEventData> mPointers = new Dictionary<int, PointerEventData>();

        // Finds or makes the pointer data for the touch's finger and reports press and release.
        protected PointerEventData GetTouchPointerEventData(Touch input, out bool pressed, out bool released)
        {
            // No raycast fills pointerCurrentRaycast here, and only the Began phase counts as
            // pressed; Unity raycasts from the touch and also counts a newly made pointer as
            // pressed.
            if (!mPointers.TryGetValue(input.fingerId, out PointerEventData data))
                mPointers[input.fingerId] = data = new PointerEventData(eventSystem) { position = input.position };
            pressed = input.phase == TouchPhase.Began;
            released = input.phase == TouchPhase.Canceled || input.phase == TouchPhase.Ended;
            data.delta = input.position - data.position;
            data.position = input.position;
            return data;
        }
        protected void RemovePointerData(PointerEventData data)
        {
            foreach (var kv in mPointers) if (kv.Value == data) { mPointers.Remove(kv.Key); break; }
        }
        /// <summary>
        /// Empty here; Unity's send pointer enter and exit events and drag events.
        /// </summary>
        protected virtual void ProcessMove(PointerEventData pointerEvent) { }
        protected virtual void ProcessDrag(PointerEventData pointerEvent) { }
    }

    public class StandaloneInputModule : PointerInputModule
    {
        public string horizontalAxis = "Horizontal";
        public string verticalAxis = "Vertical";
        public string submitButton = "Submit";
        public string cancelButton = "Cancel";
        public float inputActionsPerSecond = 10;
        public float repeatDelay = 0.5f;

        public override void Process()
        {
            // No move events are sent and touches are not processed here; Unity's module sends
            // move events from the axes and runs touch input too.
            if (!SendUpdateEventToSelectedObject() && eventSystem.sendNavigationEvents && eventSystem.currentSelectedGameObject != null)
            {
                var data = GetBaseEventData();
                if (input.GetButtonDown(submitButton)) ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
                if (input.GetButtonDown(cancelButton)) ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
            }
            ProcessMouseEvent();
        }

        protected bool SendUpdateEventToSelectedObject()
        {
            if (eventSystem.currentSelectedGameObject == null) return false;
            var data = GetBaseEventData();
            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
            return data.used;
        }

        // A touch press or release reaches the pointer handlers of the object it was pressed on.
        protected void ProcessTouchPress(PointerEventData pointerEvent, bool pressed, bool released)
        {
            if (pressed)
            {
                pointerEvent.pointerPress = pointerEvent.pointerCurrentRaycast.gameObject;
                // Only the hit object itself is tried; Unity searches up its parents for the first
                // pointer-down handler.
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerDownHandler);
            }
            // The click goes to the pressed object wherever the touch ends; Unity clicks only when
            // it ends over that object.
            if (released && pointerEvent.pointerPress != null)
            {
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerClickHandler);
                pointerEvent.pointerPress = null;
            }
        }

        // No UI is drawn for the mouse to hit, so mouse events reach nothing.
        protected void ProcessMouseEvent() { }
    }

    // Runs the entries set for each event type; subclasses override the On* methods.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers) if (e.eventID == id) e.callback.Invoke(eventData);
        }
        /// <summary>
        /// Only the eight types handled below reach triggers here; Unity's EventTrigger handles
        /// every type.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnSelect(BaseEventData eventData) => Execute(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Execute(EventTriggerType.Deselect, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Execute(EventTriggerType.Submit, eventData);
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
        /// <summary>
        /// Sets color's alpha at once, ignoring duration; Unity fades the CanvasRenderer's alpha
        /// over duration and leaves color alone.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
        public TextAnchor alignment;
        // Width of the text laid out on one line, at half the font size per character.
        public float preferredWidth => text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    // Which ways a selectable's automatic navigation leaves it.
    public struct Navigation
    {
        [System.Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3 }
        public Mode mode;
    }

    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
    {
        public bool interactable = true;
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        // Automatic navigation: the move selects the nearest active, interactable selectable whose
        // centre lies that way, if there is one and the navigation's mode leaves that way.
        public virtual void OnMove(AxisEventData eventData)
        {
            bool across = eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Right;
            if (eventData.moveDir == MoveDirection.None || (navigation.mode & (across ? Navigation.Mode.Horizontal : Navigation.Mode.Vertical)) == 0) return;
            Vector3 way = eventData.moveDir == MoveDirection.Left ? Vector3.left : eventData.moveDir == MoveDirection.Right ? Vector3.right
                : eventData.moveDir == MoveDirection.Up ? Vector3.up : Vector3.down;
            Selectable next = null;
            float best = 0f;
            foreach (Selectable other in Object.FindObjectsOfType<Selectable>())
            {
                Vector3 to = other.transform.position - transform.position;
                float score = Vector3.Dot(way, to) / to.sqrMagnitude;
                // A candidate whose navigation mode is None can be chosen here; Unity skips those.
                if (other != this && other.interactable && score > best && Interactable(other.transform))
                    (next, best) = (other, score);
            }
            if (next != null) next.Select();
        }
        static bool Interactable(Transform t) => t == null || (t.GetComponent<CanvasGroup>()?.interactable ?? true) && Interactable(t.parent);
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Only this button's interactable is checked; Unity also blocks the press when a parent
        /// CanvasGroup is not interactable.
        /// </summary>
        void Press() { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    /// <summary>
    /// Clicks and submits do not flip isOn here; Unity's Toggle flips it on both.
    /// </summary>
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool mIsOn;
        public bool isOn { get => mIsOn; set { if (mIsOn == value) return; mIsOn = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// Changing the bounds does not reclamp value here; Unity's setters clamp the current value
        /// and notify listeners.
        /// </summary>
        public float minValue = 0f;
        public float maxValue = 1f;
        public bool wholeNumbers;
        float mValue;
        // Clamps to the range, rounds when wholeNumbers is set and reports a change to listeners.
        public float value
        {
            get => mValue;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == mValue) return;
                mValue = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, value); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
    }

    public class Scrollbar : Selectable
    {
        public float value;
        public float size;
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>
        /// Plain fields here; in Unity they follow the content's place in the viewport, and setting
        /// them moves the content.
        /// </summary>
        public float verticalNormalizedPosition;
        public float horizontalNormalizedPosition;
        public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public Scrollbar verticalScrollbar;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public void StopMovement() { }

        Vector2 mDragStart, mContentStart;
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (content == null) return;
            mDragStart = eventData.position;
            mContentStart = content.anchoredPosition;
        }
        // Moves the content with the pointer along the allowed axes.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            Vector2 d = eventData.position - mDragStart;
            content.anchoredPosition = mContentStart + new Vector2(horizontal ? d.x : 0, vertical ? d.y : 0);
            onValueChanged.Invoke(normalizedPosition);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data)
        {
            if (content == null) return;
            // Only the vertical wheel axis moves content, by the raw delta; Unity also scrolls
            // horizontally and scales by scrollSensitivity.
            content.anchoredPosition += new Vector2(0, vertical ? -data.scrollDelta.y : 0);
            onValueChanged.Invoke(normalizedPosition);
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public int characterLimit;
        public bool isFocused { get; private set; }
        string mText = string.Empty;
        /// <summary>
        /// Every set notifies, even with the same text, and characterLimit is not applied; Unity
        /// skips unchanged text and truncates to the limit.
        /// </summary>
        public string text { get => mText; set { mText = value ?? string.Empty; onValueChanged.Invoke(mText); } }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit;
        public FitMode verticalFit;
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public bool overrideSorting;
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }


    public static class RectTransformUtility
    {
        // Maps a screen point into rect's local space, with the rect taken as centred on its
        // position; true when the point lies inside the rect.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            Vector2 half = rect.sizeDelta * 0.5f;
            // Returns whether the point is inside; Unity returns true whenever the screen ray
            // meets the rect's plane, inside or not, and uses cam and the pivot.
            return Mathf.Abs(localPoint.x) <= half.x && Mathf.Abs(localPoint.y) <= half.y;
        }
    }
}
