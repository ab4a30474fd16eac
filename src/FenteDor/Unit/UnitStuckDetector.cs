/*
 * Reports whether a unit's collider overlaps "Ground"; the base reports never stuck, and the box
 * and circle variants run zero-distance casts at the scaled collider's centre.
 */
using UnityEngine;

namespace FenteDor.Unit
{
    public class UnitStuckDetector : MonoBehaviour
    {
        public virtual bool detectStuck()
        {
            return false;
        }
    }


    public class UnitStuckDetectorWithBox : UnitStuckDetector
    {
        BoxCollider2D mCollider;

        void Awake()
        {
            // Needs a child SpriteRenderer whose object also carries a BoxCollider2D.
            mCollider = GetComponentInChildren<SpriteRenderer>().GetComponent<BoxCollider2D>();
        }


        public override bool detectStuck()
        {
            Vector2 bornPos;
            bornPos = new Vector2(mCollider.offset.x * transform.localScale.x + transform.position.x, mCollider.offset.y * transform.localScale.y + transform.position.y);
            {
                Vector2 scale;
                scale = new Vector2(mCollider.size.x * transform.localScale.x, mCollider.size.y * transform.localScale.y);
                {
                    // A distance of 0 makes the cast test only overlap at the starting box, so the
                    // direction does not matter.
                    RaycastHit2D hit = Physics2D.BoxCast(bornPos, scale, 0.0f, Vector2.one, 0.0f, 1 << LayerMask.NameToLayer("Ground"));
                    if (hit)
                    {
                        return true;
                    }
                    else
                    {
                        return false;

                    }

                }
            }
        }
    }

    public class UnitStuckDetectorWithCircle : UnitStuckDetector
    {
        CircleCollider2D mCollider;

        void Awake()
        {
            // Needs a child SpriteRenderer whose object also carries a CircleCollider2D.
            mCollider = GetComponentInChildren<SpriteRenderer>().GetComponent<CircleCollider2D>();
        }


        public override bool detectStuck()
        {
            Vector2 bornPos;
            bornPos = new Vector2(mCollider.offset.x * transform.localScale.x + transform.position.x, mCollider.offset.y * transform.localScale.y + transform.position.y);
            {
                // Only the x scale sizes the radius, so a non-uniform scale is not reflected.
                var scale = mCollider.radius * transform.localScale.x;
                {
                    RaycastHit2D hit = Physics2D.CircleCast(bornPos, scale, Vector2.one, 0.0f, 1 << LayerMask.NameToLayer("Ground"));
                    if (hit)
                    {
                        return true;
                    }
                    else
                    {
                        return false;

                    }

                }
            }
        }
    }
}
