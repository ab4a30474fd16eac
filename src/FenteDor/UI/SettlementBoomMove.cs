/*
 * Moves an object along a simple ballistic arc once startMove is called. Each frame, gravity
 * reduces the vertical speed, then the position advances by speed times frame time. With the
 * defaults, the upward speed of 8.5 falls by 24 per second, so the object rises for about 0.35
 * seconds before falling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.UI
{
    public class SettlementBoomMove : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("初始速度")]
        private Vector2 mSpeed = new Vector2(8.5f, 8.5f);
        [SerializeField]
        [Tooltip("初始速度")]
        private float mGravity = 24;
        [SerializeField]
        [Tooltip("Delay time")]
        private float mDelayTime = 0.01f;
        private bool mMoving;

        public void startMove()
        {
            mMoving = true;
        }
        void Update()
        {
            if (!mMoving)
            {
                return;
            }
            var velocity = Vector3.zero;

            // mSpeed keeps its decayed value between frames, so the fall keeps accelerating.
            mSpeed.y -= mGravity * Time.deltaTime;
            velocity.x = mSpeed.x;
            velocity.y = mSpeed.y;
            mSpeed = velocity;
            velocity = velocity * Time.deltaTime;
            var newPostion = transform.position;
            newPostion.x += velocity.x;
            newPostion.y += velocity.y;
            transform.position = newPostion;
        }

    }

}
