/*
 * Drives a full-screen Image that covers the view during scene changes. fadeIn starts a tween and
 * returns its length so callers such as Main.loadSceneAsync can wait for it, and fadeOut tweens
 * the alpha back to zero. White mode grows the panel from a thin sliver, first in width and then
 * in height. Black mode raises the opacity from transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadePanel : MonoSingleton<FadePanel>
{
	public enum Type
	{
		White,
		Black,
	}

	public float fadeInTime = 1;
	public float WhiteFadeInTime = 0.5f;

	[SerializeField]
	[Tooltip("最小scale")]
	Vector3 mDefaultScale = new Vector3 (0.005f, 0.01f, 1);
    [SerializeField]
    [Tooltip("白色")]
    Color mWhiteColor = Color.white;

	Image mImage;
	RectTransform mRT;
	Type mCurrentType;

	Tween mImageTween;
	Tween mRTTween;

	bool mShowing;

	public override void Awake ()
	{
		base.Awake ();

		mImage = GetComponent<Image> ();
		mRT = mImage.GetComponent<RectTransform> ();
	}

    public bool isShowing()
    {
        return mShowing;
    }

	/// <summary>
	/// white or black
	/// </summary>
	/// <param name="type"></param>
	public float fadeIn (Type type = Type.Black, bool force = false)
	{
		// force completes any running tweens so the new fade starts from their end state. Without
		// force, a panel that is already opaque returns 0 and nothing restarts.
		if (force) {
			if (mRTTween != null) {
				Tween rtTween = mRTTween;
				mRTTween.Complete ();
				if (mRTTween != rtTween) {
					mRTTween.Complete ();
				}
			}
			if (mImageTween != null) {
				mImageTween.Complete ();
			}
		} else {
			if (mImage.color.a == 1) {
				return 0;
			}
		}

		if (type == Type.White) {
			mImage.color = mWhiteColor;
            
			mRT.localScale = mDefaultScale;
			// Each axis takes half of WhiteFadeInTime, so with 0.5 the panel is fully open after
			// 0.5 s.
			mRTTween = mRT.DOScaleX (1, WhiteFadeInTime * 0.5f).OnComplete (() => {
				mRTTween = mRT.DOScaleY (1, WhiteFadeInTime * 0.5f);
			});
			mShowing = true;
			return WhiteFadeInTime;
		} else if (type == Type.Black) {
			Color color = Color.black;
			color.a = 0;
			mImage.color = color;
			mRT.localScale = Vector3.one;
			mImageTween = mImage.DOFade (1, fadeInTime);
			mShowing = true;
			return fadeInTime;
		}
		return fadeInTime;
	}

	public void fadeOut ()
	{
        mShowing = false;
		mImageTween = mImage.DOFade (0, fadeInTime);
	}

	System.Collections.IEnumerator fadeOutDelay (float duration)
	{
		yield return new WaitForSeconds (duration);
		fadeOut ();
	}
}
