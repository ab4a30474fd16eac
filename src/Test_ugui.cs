/*
 * Selects this object in the EventSystem when the pointer hovers it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Test_ugui : MonoBehaviour, IPointerEnterHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover and keyboard or gamepad selection then point at the same object.
        EventSystem.current.SetSelectedGameObject(this.gameObject);
    }

    void Start () {
        
    }
	
	void Update () {
	
	}
}
