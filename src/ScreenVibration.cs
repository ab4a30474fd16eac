/*
 * Holds screen-shake parameters for a main camera. ChangeData picks a vibrato and an x/y offset
 * for each shaking prop type and returns false for any other type. mScale feeds the Weight and
 * Knuckles values. The camera's starting position is recorded at Start, and disabling stops
 * running coroutines and clears mIeIsOver.
 */
using UnityEngine;
using FenteDor.Level;

public class ScreenVibration : MonoSingleton<ScreenVibration>
{
    public Transform mMainCarmera;
    [Tooltip("抖动的位置偏移")]
    Vector3 mSharkPosition;
    [Tooltip("抖动的频率、幅度")]
    float mVibrato;
    float mOldSharkPos;
    bool mIeIsOver = false;
    float mScale;
    /// <summary>
    /// Camera world position captured once in Start.
    /// </summary>
    Vector3 mFristCarmeraTs;

    void Start()
    {
        mFristCarmeraTs = mMainCarmera.transform.position;
    }
    private void OnDisable()
    {
        StopAllCoroutines();
        mIeIsOver = false;
    }

    public void SharkScreen(PropsType type, float scale)
    {
    }

    /// <summary>
    /// Returns true only for the six prop types listed. Any other type leaves mVibrato and
    /// mSharkPosition unchanged.
    /// </summary>
    public bool ChangeData(PropsType type)
    {
        switch (type)
        {
            case PropsType.PT_SmallNuclearBoom:
                mVibrato = 0.54f;
                mSharkPosition = new Vector3(0.36f, 0.36f, 0f);
                return true;
            case PropsType.PT_BigNuclearBoom:
                mVibrato = 0.35f;
                mSharkPosition = new Vector3(0.36f, 0.36f, 0f);
                return true;
            case PropsType.PT_Queen:
                mVibrato = 0.48f;
                mSharkPosition = new Vector3(0.48f, 0.48f, 0f);
                return true;
            case PropsType.PT_TimerBoomBig:
                mVibrato = 0.48f;
                mSharkPosition = new Vector3(0.48f, 0.48f, 0f);
                return true;
            case PropsType.PT_Weight:
                // The vibrato scales with mScale and is clamped to 0.1 to 0.48. For example, scale
                // 5 gives 0.2, scale 1 gives 0.04 raised to 0.1, and scale 20 gives 0.8 lowered to
                // 0.48.
                mVibrato = mScale * 0.04f;
                if (mVibrato < 0.1)
                {
                    mVibrato = 0.1f;
                }
                if (mVibrato > 0.48f)
                {
                    mVibrato = 0.48f;
                }
                mSharkPosition = new Vector3(0.48f, 0.48f, 0f);
                return true;
            case PropsType.PT_Knuckles:
                if (mScale >= 0.48f)
                {
                    mVibrato = 0.48f;
                }
                // The final vibrato and both offset axes take mScale as is.
                mVibrato = mScale;
                mSharkPosition = new Vector3(mScale, mScale, 0f);
                return true;
            default:
                return false;
        }
    }

}
