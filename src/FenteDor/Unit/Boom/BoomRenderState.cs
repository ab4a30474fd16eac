/*
 * Makes a bomb's sprites half transparent while a player stands close to it and keeps them opaque
 * while a player holds it. Each frame all renderers are reset to white, then the player list from
 * GameRuleManager is scanned. A player whose caught prop ID matches this object's instance ID ends
 * the check. Otherwise the first player within the summed half widths turns every sprite to 50%
 * alpha.
 */
using FenteDor.Unit.Character;
using System.Collections.Generic;
using UnityEngine;
using FenteDor;
namespace FenteDor.Unit.Boom
{
    public class BoomRenderState : MonoBehaviour
    {
        private SpriteRenderer[] mRenderIconArr;
        /// <summary>
        /// White at 50% alpha, used while a player overlaps the bomb.
        /// </summary>
        private Color alphaColor = new Color(1, 1, 1, 0.5f);
        private List<CharacterBase> mCharArr;

        /// <summary>
        /// Half the bomb's world width: the first sprite's width times its own x scale and this
        /// object's x scale, halved and kept at zero or above.
        /// </summary>
        private float length;

        private bool isColorChange;

        private int selfID;

        private void Awake()
        {
            mRenderIconArr = GetComponentsInChildren<SpriteRenderer>();
            // Compared with CatchPropID to tell whether this bomb is the one a player holds.
            selfID = this.gameObject.GetInstanceID();
        }

        private void Start()
        {
            length =
                Mathf.Clamp(
                    mRenderIconArr[0].sprite.bounds.size.x *
                    mRenderIconArr[0].transform.localScale.x * transform.localScale.x *
                    0.5f, 0, 10000);
            if (mRenderIconArr.Length > 1)
            {
                // Every renderer after the first is drawn one above the unit's base order.
                int baseOrder = GetComponent<UnitControl>().baseOrder();
                for (int i = 1; i < mRenderIconArr.Length; i++)
                {
                    mRenderIconArr[i].sortingOrder = baseOrder + 1;
                }
            }
        }
        void Update()
        {
            MonoSingleton<GameRuleManager>.Instance.getAllPlayers(out mCharArr);
            for (int k = 0; k < mRenderIconArr.Length; k++)
            {
                mRenderIconArr[k].color = Color.white;
            }
            for (int i = 0; i < mCharArr.Count; i++)
            {
                if (mCharArr[i] == null)
                    continue;
                float length2 = 0;

                // The character half width is taken from the player being checked.
                if (mCharArr[i] != null)
                {
                    Bounds bounds = mCharArr[i].GetSpriteIconRenderer().sprite.bounds;
                    Vector3 wz = bounds.size;
                    length2 =
                        wz.x * mCharArr[i].transform.localScale.x *
                        0.5f;
                }

                if (mCharArr[i].CatchPropID() == selfID)
                {
                    if (isColorChange)
                    {
                        for (int j = 0; j < mRenderIconArr.Length; j++)
                        {
                            mRenderIconArr[j].color = Color.white;
                        }
                    }
                    return;
                }

                // Example: a bomb half width of 0.6 and a player half width of 0.4 give an overlap
                // radius of 1.0, so a player 0.9 units away fades the bomb.
                if (Vector3.Distance(transform.position, mCharArr[i].transform.position) < (length + length2))
                {
                    for (int j = 0; j < mRenderIconArr.Length; j++)
                    {
                        mRenderIconArr[j].color = alphaColor;
                        isColorChange = true;
                    }

                    break;
                }
                else if (i == mCharArr.Count - 1)
                {
                    // Reached only when the last player in the list is out of range; it writes
                    // white again and clears isColorChange.
                    for (int j = 0; j < mRenderIconArr.Length; j++)
                    {
                        mRenderIconArr[j].color = Color.white;
                        isColorChange = false;
                    }
                }
            }
        }
    }
}
