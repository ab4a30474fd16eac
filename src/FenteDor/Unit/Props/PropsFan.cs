/*
 * Fan prop that holds the values its detector reads: the new gravity, a threshold and a fixed
 * speed limit of 40. On Start it calls initialise, which PropsBase leaves empty, and sets both
 * body sprites to sorting order 1.
 */
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public class PropsFan : PropsBase
    {
        [SerializeField]
        [Tooltip("改变重力的阈值")]
        float mThereShold = 20f;
        [SerializeField]
        [Tooltip("改变的重力")]
        float mNewGravity = 65f;

        public float GetChangeGriavity()
        {
            return mNewGravity;
        }
        public float GetTHereShold()
        {
            return mThereShold;
        }
        public float GetSpeedLimt()
        {
            return 40f;
        }

        void Start()
        {
            initialise();
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = 1;
            transform.Find("Render/body_light").GetComponent<SpriteRenderer>().sortingOrder = 1;
        }
    }
}
