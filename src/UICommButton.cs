/******************* Button公共功能********************/

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Needs a Text component on the same object. Its colour and font size mark whether the button is
/// selected.
/// </summary>
public class UICommButton : MonoBehaviour
{

    /// <summary>
    /// True means the highlight still has to be applied. Update clears it after applying the
    /// highlight once, and OnDeSelected sets it again.
    /// </summary>
    private bool isSelected = true;

    private void OnEnable()
    {
        EventTriggerListener.Get(gameObject).OnSelected += OnSelected;
        EventTriggerListener.Get(gameObject).OnDeSelected += OnDeSelected;
    }

    private void Update()
    {
        // Catches a selection that did not raise OnSelected, and applies the highlight once per
        // selection.
        if (EventSystem.current.currentSelectedGameObject == gameObject && isSelected == true)
        {
            isSelected = false;
            OnSelected(gameObject);
        }
    }

    private void OnDeSelected(GameObject oj)
    {
        GetComponent<UnityEngine.UI.Text>().color = new Color32(131, 101, 59, 255);
        GetComponent<UnityEngine.UI.Text>().fontSize = 38;
        isSelected = true;
    }

    private void OnSelected(GameObject oj)
    {
        GetComponent<UnityEngine.UI.Text>().color = new Color32(214, 162, 90, 255);
        GetComponent<UnityEngine.UI.Text>().fontSize = 42;
    }

    private void OnDisable()
    {
        EventTriggerListener.Get(gameObject).OnSelected -= OnSelected;
        EventTriggerListener.Get(gameObject).OnDeSelected -= OnDeSelected;
        // Resets the look and the flag, so the button starts unhighlighted when it is enabled
        // again.
        OnDeSelected(gameObject);
    }

}
