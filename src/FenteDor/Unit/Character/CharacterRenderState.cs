/*
 * Tracks which way the character faces and shows its grab range. SetFaceDirector stores the facing
 * and mirrors the character sprite. showPickScope fades in the static range sprite and then its
 * animated overlay with DOTween, and on request hides both and resets them to transparent. Awake
 * starts both range sprites hidden and fully transparent.
 */
using DG.Tweening;
using UnityEngine;

namespace FenteDor.Unit.Character
{
    public class CharacterRenderState : MonoBehaviour
    {
        Renderer mRenderIcon;

        bool FaceRight;

        SpriteRenderer mPickScope;
        Tweener mPickTweener;

        SpriteRenderer mPickScopeAni;
        Tweener mPickScopeAniTweener;

        [SerializeField]
        [Tooltip("抓取范围显示时间")]
        float mDuration = 0.5f;

        public bool IsFaceRight
        {
            get
            {
                return FaceRight;
            }
        }

        void Awake()
        {
            Transform transR = transform.Find("Render/Character");
            mRenderIcon = transR.GetComponent<SpriteRenderer>();
            FaceRight = true;

            mPickScopeAni = transform.Find("Render/Character/catchScope/catchScopeGif").GetComponent<SpriteRenderer>();
            Color palette = mPickScopeAni.color;
            palette.a = 0;
            mPickScopeAni.color = palette;
            mPickScopeAni.gameObject.SetActive(false);
            mPickScope = transform.Find("Render/Character/catchScope").GetComponent<SpriteRenderer>();
            Color palette1 = mPickScope.color;
            palette1.a = 0;
            mPickScope.color = palette1;
            mPickScope.gameObject.SetActive(false);
        }

        /// <summary>
        /// An x of 0 keeps the old facing. The sprite is mirrored only when its x scale and x have
        /// opposite signs, and the scale becomes x itself. For example, a scale of 1 and x = -1
        /// give a product of -1, so the scale becomes (-1,1,1).
        /// </summary>
        public void SetFaceDirector(float x)
        {
            if (x != 0)
            {
                FaceRight = x > 0 ? true : false;
            }

            if (mRenderIcon.transform.localScale.x * x < 0)
            {
                mRenderIcon.transform.localScale = new Vector3(x, 1, 1);
            }
        }

        public void showPickScope(bool show)
        {
            if (show)
            {
                if (mPickScope.gameObject.activeSelf)
                {
                    return;
                }
                mPickScope.gameObject.SetActive(true);
                // DOColor to white raises the alpha from 0 to 1 over mDuration and also sets the
                // tint to white. The animated overlay starts only when this tween completes.
                mPickTweener = mPickScope.DOColor(Color.white, mDuration).OnComplete(() =>
                {
                    mPickScopeAni.gameObject.SetActive(true);
                    mPickScopeAniTweener = mPickScopeAni.DOColor(Color.white, mDuration);
                });
            }
            else
            {
                // Killing both tweens keeps a pending OnComplete from reactivating the overlay.
                // Resetting the alpha makes the next show fade in from transparent.
                mPickTweener.Kill();
                mPickScopeAniTweener.Kill();
                mPickScopeAni.gameObject.SetActive(false);
                mPickScope.gameObject.SetActive(false);
                Color c = mPickScope.color;
                c.a = 0;
                mPickScope.color = c;
                mPickScopeAni.color = c;
            }
        }
    }
}
