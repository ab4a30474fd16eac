/*
 * Holds screen-shake parameters for a main camera. ChangeData picks a vibrato and an x/y offset
 * for each shaking prop type and returns false for any other type. mScale feeds the Weight and
 * Knuckles values. SharkScreen rumbles every local pad player's pad, then shakes the camera around
 * its starting position, recorded at Start, with those values; disabling stops running coroutines
 * and clears mIeIsOver.
 */
using System.Collections;
using UnityEngine;
using FenteDor.Level;
using FenteDor.Unit.Character;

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

    /// <summary>
    /// Rumbles the pads of the characters' local pad players, whatever the screen row says. Then
    /// shakes the camera for the prop types ChangeData knows, with scale kept in mScale for it.
    /// Shakes nothing when the "one" field of the "GameSetting" entry equals "关闭", the off value,
    /// or while a shake is running.
    /// </summary>
    public void SharkScreen(PropsType type, float scale)
    {
        foreach (CharacterBase player in FindObjectsOfType<CharacterBase>())
        {
            player.SetVirbration();
        }
        if (Singleton<SettingData>.Instance.GetSettingData("GameSetting").one == "关闭" || mIeIsOver)
        {
            return;
        }
        mScale = scale;
        if (ChangeData(type))
        {
            StartCoroutine(Shark());
        }
    }

    /// <summary>
    /// For mVibrato seconds the camera stands each frame at a random offset of up to
    /// mSharkPosition from its starting position, then goes back to it.
    /// </summary>
    IEnumerator Shark()
    {
        mIeIsOver = true;
        for (float time = 0f; time < mVibrato; time += Time.deltaTime)
        {
            mMainCarmera.position = mFristCarmeraTs + Vector3.Scale(mSharkPosition, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f));
            yield return null;
        }
        mMainCarmera.position = mFristCarmeraTs;
        mIeIsOver = false;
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
