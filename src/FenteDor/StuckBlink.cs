/*
 * Uses DOTween to fade the sibling SpriteRenderer's alpha to zero over mDuration seconds, then
 * destroys the GameObject when the fade completes.
 */
using UnityEngine;
using DG.Tweening;
namespace FenteDor
{
    public class StuckBlink : MonoBehaviour
    {
        SpriteRenderer mSprite;

        [SerializeField]
        [Tooltip("显示隐藏总时长的一半")]
        float mDuration = 0.2f;
        private void Start()
        {
            mSprite = GetComponent<SpriteRenderer>();
            mSprite.DOFade(0, mDuration).OnComplete(()=> { Destroy(gameObject); });
        }
    }
}
