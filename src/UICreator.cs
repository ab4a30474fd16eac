/*
 * Closes a pop-up on the back key: while enabled it is registered with the input manager, and Back
 * shrinks it to zero scale over half a second, then deactivates it.
 */
using FenteDor;
using UnityEngine;
using DG.Tweening;
public class UICreator : MonoBehaviour, KeyInputListener
{

    private void OnEnable()
    {
        Singleton<InputNewManager>.Instance.Register(this);
    }

    private void OnDisable()
    {
        Singleton<InputNewManager>.Instance.UnRegister(this);
    }
    public bool KeyPress(Key key)
    {
        if (key == Key.Back)
        {
            transform.DOScale(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
             {
                 gameObject.SetActive(false);
             });
            return true;
        }
        return false;
    }

    public bool KeyRelease(Key key)
    {
        return true;
    }
}
