/*
 * Wraps a UI object's pointer, selection and submit callbacks as C# events that pass the object
 * itself, so code can subscribe without writing a handler component. Get attaches the listener on
 * demand, and each override raises its matching event only when something is subscribed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject obj);
    public event VoidDelegate OnClick;
    public event VoidDelegate OnDown;
    public event VoidDelegate OnEnter;
    public event VoidDelegate OnUp;
    public event VoidDelegate OnExit;
    public event VoidDelegate OnSubimt;
    public event VoidDelegate OnSelected;
    public event VoidDelegate OnDeSelected;
    
    public static EventTriggerListener Get(GameObject go)
    {
        // Returns the existing listener when there is one, so repeated calls share one component
        // and its subscribers.
        EventTriggerListener listener = go.transform.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }
    
    
    /// <summary>
    /// The overrides do not call the base methods, so entries in the inherited EventTrigger list
    /// never run for these event types; subscribers get only the GameObject, not the event data.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick(gameObject);
        } 
    }
    
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (OnDown != null)
        {
            OnDown(gameObject);
        }
    }
    
    public override void OnPointerUp(PointerEventData eventData)
    {
        if (OnUp != null)
        {
            OnUp(gameObject);
        }
        
    }
    
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (OnEnter != null)
            OnEnter(gameObject);
    }
    
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (OnExit != null)
            OnExit(gameObject);
    }
    
    public override void OnSelect(BaseEventData eventData)
    {
        if (OnSelected != null)
            OnSelected(gameObject);
    }
    
    public override void OnDeselect(BaseEventData eventData)
    {
        if (OnDeSelected != null)
            OnDeSelected(gameObject);
    }
    
    public override void OnSubmit(BaseEventData eventData)
    {
        if (OnSubimt != null)
        {
            OnSubimt(gameObject);
        }
    }
}
