/*
 * Tints the PickIcon1 child's material with the ColorGenerator colour for a hue index. Awake
 * caches that renderer, so it must run before setColor.
 */
using UnityEngine;

namespace FenteDor.Unit.Character
{
    public class CharacterPickIcon : MonoBehaviour
    {
        Renderer mRender;

        private void Awake()
        {
            mRender = transform.Find("PickIcon1").GetComponent<Renderer>();
        }

        public void setColor(int hueValue)
        {
            ColorGenerator.CustomColor hue = Singleton<ColorGenerator>.Instance.getColor(hueValue);
            mRender.material.SetInt("_Hue", hue.hue);
            mRender.material.SetFloat("_Saturation", hue.staturation);
            mRender.material.SetFloat("_Value", hue.value);
        }
    }
}
