/*
 * Drives one bomb graphic on the results screen. setLevel picks the bomb, blink and background
 * sprites for a level. preExplode fades the blink overlay in while shaking the bomb, and returns
 * how long that takes. move tweens the object along the PathList points, but is skipped entirely
 * on objects that also carry SettlementBoomMove.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.UI
{
	public class SettlementBoom : MonoBehaviour
	{
		[Tooltip("移动时间")]
		public float duration = 1F;
		[Tooltip("爆炸准备时间")]
		public float preExpoldeTime = 1F;
		public PathType pathType;
		public Ease easeType;
		[Tooltip("路径列表")]
		public List<Transform> PathList = new List<Transform>();
		public List<Sprite> SpriteList = new List<Sprite>();
		public List<Sprite> BlinkSpriteList = new List<Sprite>();
		public List<Sprite> BGSpriteList = new List<Sprite>();
		public Image spotLightImage;
		private Image mBGImage;
		private Image mBoomImage;
		private Image mBoomBlinkImage;
		private int mLevel;
		void Awake()
		{
			mBGImage = transform.Find("BGImage").GetComponent<Image>();
			mBGImage.gameObject.SetActive(false);
			mBoomImage = transform.Find("BoomImage").GetComponent<Image>();
			var boomBlinkTF = transform.Find("BoomImage/Image");
			if (boomBlinkTF)
			{
				mBoomBlinkImage = boomBlinkTF.GetComponent<Image>();
			}
		}

		public void setLevel(int level)
		{
			mLevel = level;
			// The background is shown only for levels 1 and 2, so BGSpriteList needs entries at
			// those indices.
			if (mLevel > 0 && mLevel < 3)
			{
				mBGImage.gameObject.SetActive(true);
				mBGImage.sprite = BGSpriteList[level];
				mBGImage.SetNativeSize();
			}
			else
			{
				mBGImage.gameObject.SetActive(false);
			}
			
			// level must be a valid index into SpriteList; levels below 3 also index
			// BlinkSpriteList.
			mBoomImage.sprite = SpriteList[level];
			mBoomImage.SetNativeSize();
			if (mLevel < 3 && mBoomBlinkImage != null)
			{
				mBoomBlinkImage.sprite = BlinkSpriteList[level];
				mBoomBlinkImage.SetNativeSize();
			}
		}
		public float preExplode()
		{
			// Requires the optional BoomImage/Image child found in Awake.
			var tempColor = mBoomBlinkImage.color;
			tempColor.a = 1;
			mBoomBlinkImage.DOColor(tempColor, preExpoldeTime);
			mBoomImage.GetComponent<RectTransform>().DOShakeAnchorPos(preExpoldeTime, 10, 40);
			// Callers wait this long before showing the explosion, so the tweens and the wait stay
			// in step.
			return preExpoldeTime;
		}

		public void move()
		{
			SettlementBoomMove boomMove = GetComponent<SettlementBoomMove>();
			if (boomMove)
			{
				//停用位移，不需要位移了
				return;
			}
			Vector3[] wayPoints = new Vector3[PathList.Count];
			for (int i = 0;i < PathList.Count;++ i)
			{
				// World positions are copied once, so later movement of the path points does not
				// change this tween.
				wayPoints[i] = (new Vector3(PathList[i].position.x, PathList[i].position.y, PathList[i].position.z));
			}
			if (mLevel == 3)
			{
				// Level 3 raises the final waypoint by 50 units, e.g. a last point at y 200
				// becomes 250.
				wayPoints[PathList.Count - 1].y += 50;
			}
			GetComponent<RectTransform>().DOPath(wayPoints, duration, pathType, PathMode.Full3D, 10).SetEase(easeType).OnComplete(
				() => {
				});
		}
	}
}
