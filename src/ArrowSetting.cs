/*
 * Arrow control inside a setting row. A pointer press sends a step to the nearest BaseSetting
 * above it: -1 for Left and +1 for Right. Hovering shows its first child, and leaving hides it
 * again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum ArrowType
{
    Left,
    Right
}
public class ArrowSetting : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{

    public ArrowType type;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (type == ArrowType.Left)
        {
            transform.GetComponentInParent<BaseSetting>().ArrowClick(-1);
        }
        else
        {
            transform.GetComponentInParent<BaseSetting>().ArrowClick(1);
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
