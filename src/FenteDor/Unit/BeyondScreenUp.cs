using UnityEngine;

namespace FenteDor.Unit
{
    /// <summary>
    /// Shows a marker while the object is above mMaxHeight. The child BlinkRender is enabled when
    /// the object rises past the limit and is placed at the limit height under the object's x every
    /// frame. It is hidden again once the object comes back down.
    /// </summary>
    public class BeyondScreenUp : MonoBehaviour
    {

        [SerializeField]
        [Tooltip("高度范围")]
        float mMaxHeight = 4.5f;
        SpriteRenderer mSpriteRender;
        /// <summary>
        /// Tracks whether the marker is shown, so SetActive runs only on transitions, not every
        /// frame.
        /// </summary>
        bool mBlink = false;


        private void Awake()
        {
            mSpriteRender = transform.Find("BlinkRender").GetComponent<SpriteRenderer>();
            mSpriteRender.gameObject.SetActive(false);
        }
        void Update()
        {
            // A y exactly equal to mMaxHeight counts as on screen and hides the marker.
            if (transform.position.y > mMaxHeight)
            {
                if (!mBlink)
                {
                    mBlink = true;
                    mSpriteRender.gameObject.SetActive(true);
                }
                updatePosition();
            }
            else  if(mBlink){
                mBlink = false;
                mSpriteRender.gameObject.SetActive(false);

            }
        }



        void updatePosition()
        {
            mSpriteRender.transform.position = new Vector3(transform.position.x, mMaxHeight, transform.position.z);
        }

    }
}
