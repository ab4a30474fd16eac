/*
 * Gathers Easy Touch Controls callbacks from on-screen buttons and the joystick into direction,
 * jump and pick states that gameplay code polls. Button and joystick handlers write the same
 * horizontal and downward fields, so whichever fired last wins.
 */
using UnityEngine;

public class CustomEasyTouch : MonoSingleton<CustomEasyTouch> {

    public GameObject pickButton, jumpButton, leftButton, rightButton, downButton, joystickButton;

    /// <summary>
    /// Only the pick, jump and joystick objects are toggled; the left, right and down buttons are
    /// left as they are.
    /// </summary>
    public void show(bool show = true)
    {
        pickButton.SetActive(show);
        jumpButton.SetActive(show);
        joystickButton.SetActive(show);
    }

    float mStickX;
    float mPreX;
    public float inaccuracy = 0.05f;

    bool mRight;
    bool mDelta;

    int mDir;
    int mUp;
    bool mJump;
    bool mPickDown;
    bool mPickUp;

    public bool jump(){ return mJump; }

    /// <summary>
    /// Pick presses and releases are reported once, since reading clears the flag, while jump stays
    /// true for as long as the button is held.
    /// </summary>
    public bool pickUp() { 
        bool ret = mPickUp;
        mPickUp = false;
        return ret;
    }
    public bool pickDown() { 
        bool ret = mPickDown;
        mPickDown = false;
        return ret;
    }

    public int getDir() { return mDir; }
    public int getUpDir() { return mUp; }

    public void onMoveEnd()
    {

    }
    public void onTouchUp()
    {
        mDir = 0;
        mUp = 0;
        mStickX = 0;
    }
    public void onMoveSpeed(Vector2 speed)
    {
    }
    public void onMove(Vector2 dir)
    {
        mUp = 0;
        // A stick pointing down within 75 to 125 degrees of the right axis counts as a down press
        // and leaves mDir unchanged: (0.1, -1) is about 96 degrees and sets mUp = -1, while (1,
        // -1) is 45 degrees and sets mDir = 1.
        float angle = Vector2.Angle(dir, Vector2.right);
        if (dir.y < 0 && angle >= 75 && angle <= 125)
        {
            mUp = -1;
            return;
        }

        mDir = 0;
        if (dir.x < 0)
        {
            mDir = -1;
        }
        else if (dir.x > 0)
        {
            mDir = 1;
        }
    }
    public void onJumpDown()
    {
        mJump = true;
    }
    public void onJumpUp()
    {
        mJump = false;
    }
    public void onPickDown()
    {
        mPickDown = true;
        mPickUp = false;
    }
    public void onPickUp()
    {
        mPickDown = false;
        mPickUp = true;
    }
    public void onLeftDown()
    {
        mDir = -1;
    }
    public void onLeftUp()
    {
        mDir = 0;
    }
    public void onRightDown()
    {
        mDir = 1;
    }
    public void onRightUp()
    {
        mDir = 0;
    }
    public void onDownDown()
    {
        mUp = -1;
    }
    public void onDownUp()
    {
        mUp = 0;
    }
}
