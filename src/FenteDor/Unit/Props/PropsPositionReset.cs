/*
 * Sends the object back to its position at Start when it falls below mMin.y or leaves the x range
 * from mMin.x to mMax.x.
 */
using UnityEngine;


namespace FenteDor.Unit.Props
{
    /// <summary>
    /// 检测过低或者过远之后回归到初始位置
    /// </summary>
    public class PropsPositionReset : MonoBehaviour
    {
        //默认的位置
        private Vector3 mDefaultPosition;
        //最小边界
        [SerializeField, Tooltip("位置最小")]
        private Vector2 mMin = new Vector2(-10.5f, -6);
        //最远边界
        [SerializeField, Tooltip("位置最大")]
        private Vector2 mMax = new Vector2(10.5f, 100);

        void Start()
        {
            mDefaultPosition = transform.position;
        }

        void Update()
        {
            if (transform.position.y < mMin.y)
            {
                transform.position = mDefaultPosition;
            }
            // Example: with the default bounds, an x of 11 exceeds 10.5 and restores the start
            // position.
            if (transform.position.x < mMin.x || transform.position.x > mMax.x)
            {
                transform.position = mDefaultPosition;
            }
        }
    }
}
