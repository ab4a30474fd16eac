/*
 * Tints a set of renderers with a ColorGenerator colour and can fade them out. setColor writes
 * hue, saturation and value into each renderer's material, and after changeAlpha the Update loop
 * lowers _Alpha over half a second.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenteDor.Unit.Character
{
    public class CharacterIdentifyIcon : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("贴图列表")]
        List<Renderer> mRenderList = new List<Renderer>();

        bool mStartChangeAlpha;
        float mDelatTime;

        public void setColor(ColorGenerator.CustomColor c)
        {
            // Renderer.material gives each renderer its own material instance, so the tint is
            // applied per renderer.
            for (int i = 0; i < mRenderList.Count; i++)
            {
                mRenderList[i].material.SetInt("_Hue", c.hue);
                mRenderList[i].material.SetFloat("_Saturation", c.staturation);
                mRenderList[i].material.SetFloat("_Value", c.value);
                mRenderList[i].material.SetFloat("_Alpha", 1f);
            }
        }

        public void onFinish()
        {
            gameObject.SetActive(false);
        }

        public void changeAlpha()
        {
            mStartChangeAlpha = true;
        }

        /// <summary>
        /// Alpha is 1 - 2t with t capped at 0.5, so it falls from 1 to 0 over 0.5 s; 0.25 s in, the
        /// alpha is 0.5. The timer is never reset, so a later changeAlpha keeps the alpha at 0.
        /// </summary>
        void Update()
        {
            if (mStartChangeAlpha)
            {
                mDelatTime += Time.deltaTime;
                if (mDelatTime - 0.5 > 0)
                {
                    mDelatTime = 0.5f;
                    mStartChangeAlpha = false;
                }
                for (int i = 0; i < mRenderList.Count; i++)
                {
                    mRenderList[i].material.SetFloat("_Alpha", 1 - mDelatTime * 2);
                }
            }
        }
    }
}
