/*
 * On enable, selects the first child at the end of the frame through a coroutine hosted on
 * Main.Instance; on disable, moves the selection to the panel's InputSetting menu entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FenteDor.UI;

public class JoystickSetting : MonoBehaviour
{
    UISettingPanel panel;

    private void OnEnable()
    {
        panel = transform.GetComponentInParent<UISettingPanel>();
        Main.Instance.StartCoroutine(setSelected());
    }

    IEnumerator setSelected()
    {
        yield return new WaitForEndOfFrame();
        GameObject obj = transform.GetChild(0).gameObject;
        EventSystem.current.SetSelectedGameObject(obj);
    }

    private void OnDisable()
    {
        EventSystem.current.SetSelectedGameObject(panel.transform.Find("BG/Left_BG/InputSetting").gameObject);
    }
}
