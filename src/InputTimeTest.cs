/*
 * Shows elapsed milliseconds on a Text. resetTimer zeroes the count and turns the display on, and
 * pressing T freezes it. Time accumulates every frame regardless, with fractional ms carried
 * over between frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputTimeTest : MonoSingleton<InputTimeTest>
{
    private Text mText;
    private int mDeltaTime;
    private float mRemainder;
    private bool mUpdate = false;

    void Start()
    {
        mText = this.GetComponent<Text>();
    }

    public void resetTimer()
    {
        mDeltaTime = 0;
        mRemainder = 0f;
        mUpdate = true;
    }

    void Update()
    {
        float ms = Time.deltaTime * 1000 + mRemainder;
        int whole = (int)ms;
        mRemainder = ms - whole;
        mDeltaTime += whole;
        if (Input.GetKeyDown(KeyCode.T))
        {
            mUpdate = false;
        }
        if (mUpdate)
        {
            // The milliseconds part is not zero-padded. 12345 shows as "12:345", while 5007 shows
            // as "5:7".
            mText.text = (mDeltaTime / 1000).ToString() + ":" + (mDeltaTime % 1000).ToString();
        }
    }
}
