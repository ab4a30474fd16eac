/*
 * Shows a countdown above a bomb with the child sprite renderers: two purple digits for values
 * above 9, one centred purple digit down to the danger threshold, and a red digit at or below it;
 * a question mark can be shown instead. The layout flags record which arrangement is already
 * applied, so positions and visibility change only on a switch. Reset clears them so the next call
 * lays the digits out again.
 */
using FenteDor.Level;
using FenteDor.Unit.Character;
using UnityEngine;

public class BoomNumber : MonoBehaviour
{
    private SpriteRenderer[] mSpriteArr;

    private int curShowNumber;
    /// <summary>
    /// Local position of each digit sprite, captured in Start and restored when the display returns
    /// to two digits.
    /// </summary>
    private Vector3[] originPosArr;
    private bool isSingleNumber;
    private bool isDangerousNumber;
    private bool isQuestion;

    private void Awake()
    {
        mSpriteArr = GetComponentsInChildren<SpriteRenderer>();
    }


    private void Start()
    {
        originPosArr = new Vector3[mSpriteArr.Length];
        for (int i = 0; i < mSpriteArr.Length; i++)
        {
            originPosArr[i] = mSpriteArr[i].transform.localPosition;
        }
    }

    public void Reset()
    {
        isDangerousNumber = false;
        isSingleNumber = false;
        isQuestion = false;
    }

    public void ShowNumber(float life, float dangerousTime = 2)
    {
        // The value is clamped to 0..99 and rounded up, so 3.2 seconds shows 4 and 0.4 shows 1.
        life = Mathf.Clamp(life, 0, 99);
        int limitLife = Mathf.CeilToInt(life);
        if (curShowNumber == limitLife)
        {
            return;
        }
        curShowNumber = limitLife;

        if (limitLife > 9)
        {
            if (!isDangerousNumber)
            {
                mSpriteArr[0].gameObject.SetActive(true);
                mSpriteArr[1].gameObject.SetActive(true);
                mSpriteArr[0].transform.localPosition = originPosArr[0];
                mSpriteArr[1].transform.localPosition = originPosArr[1];
                isDangerousNumber = true;
            }

            // Splits, for example, 47 into tens 4 and ones 7, and looks each up as a sprite by its
            // digit string.
            int shi = limitLife / 10;
            int ge = limitLife % 10;
            mSpriteArr[0].sprite = Instantiate<Sprite>(UnitySingleton<ResourcesManager>.Instance.GetSpritePurple(shi.ToString()));
            mSpriteArr[1].sprite = Instantiate<Sprite>(UnitySingleton<ResourcesManager>.Instance.GetSpritePurple(ge.ToString()));
        }
        else if (limitLife > dangerousTime)
        {
            if (!isSingleNumber)
            {
                mSpriteArr[0].gameObject.SetActive(true);
                mSpriteArr[1].gameObject.SetActive(false);
                mSpriteArr[0].transform.localPosition = Vector2.zero;
                isSingleNumber = true;
            }
            mSpriteArr[0].sprite = Instantiate<Sprite>(UnitySingleton<ResourcesManager>.Instance.GetSpritePurple(limitLife.ToString()));
        }
        else
        {
            // Covers values at or below dangerousTime, 2 by default; it only swaps the first
            // sprite and keeps the layout left by the previous branch.
            if (!isDangerousNumber)
            {
                isDangerousNumber = true;
            }
            mSpriteArr[0].sprite = Instantiate<Sprite>(UnitySingleton<ResourcesManager>.Instance.GetSpriteRed(limitLife.ToString()));
        }
    }

    public void ShowQuestion()
    {
        if (!isQuestion)
        {
            mSpriteArr[0].gameObject.SetActive(true);
            mSpriteArr[1].gameObject.SetActive(false);
            mSpriteArr[0].transform.localPosition = Vector2.zero;
            mSpriteArr[0].sprite = Instantiate<Sprite>(UnitySingleton<ResourcesManager>.Instance.GetSpritePurple("question"));
            isQuestion = true;
            isDangerousNumber = false;
            isSingleNumber = false;
            curShowNumber = -1;
        }
    }
}
