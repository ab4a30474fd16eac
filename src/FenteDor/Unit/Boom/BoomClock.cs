/*
 * Keeps a UI Text label over a bomb on screen. Awake records the text's original size and font
 * size and shows "?". Init binds a bomb and scales both by the bomb's x scale. Each Update after
 * that moves the label to the bomb's screen position plus offSet.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteDor.Unit.Boom;
namespace FenteDor.Unit.Boom
{
public class BoomClock : MonoBehaviour
{
    public Text mTClock;
    Boom mBoomBase;
    Vector2 mOriginSize;
    int mOriginFontSize = 0;
    [SerializeField]
    private Vector2 offSet;
    void Awake()
    {
        mTClock = gameObject.GetComponent<Text>();
        mOriginSize = mTClock.rectTransform.sizeDelta;
        mOriginFontSize = mTClock.fontSize;
        mTClock.text = "?";
    }
    private void Update()
    {
        // Before Init, or once the bound bomb is destroyed, the label stays where it is.
        if (mBoomBase == null)
        {
            return;
        }
        Follow();
    }

    public void Init(Boom boomBase)
    {
        mBoomBase = boomBase;
        // Original 100x40 with font 20 at bomb scale 1.5 becomes 150x60 with font 30.
        mTClock.rectTransform.sizeDelta = mOriginSize * boomBase.transform.localScale.x;
        mTClock.fontSize = (int)(mOriginFontSize * boomBase.transform.localScale.x);
    }


    void Follow()
    {
        Vector2 pos = Camera.main.WorldToScreenPoint(mBoomBase.transform.position);
        mTClock.rectTransform.transform.position = pos + offSet;
    }
}
}
