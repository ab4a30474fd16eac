/*
 * Moves a character through Unity's Rigidbody2D with forces instead of collision probes. A caller
 * injects the shared UnitColliderState2D, feeds input through setHorizontalDir and jump, and calls
 * frameUpdate each frame. frameUpdate consumes the jump latch, detects the ground with a linecast
 * on the "Ground" layer and writes the Bottom flag. Catching turns the body's simulation off, and
 * throwing turns it back on with a force unless the body is already inside ground.
 */
using UnityEngine;

namespace FenteDor.Unit
{

    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(UnitControl))]
    public class UnitMoveWithPhysics : MonoBehaviour
    {
        //输入是水平方向的输入
        float mInputX = 0;

        //是否跳跃
        bool mInputJump = false;



        //单段跳
        bool mSingleJump = false;

        //二段跳
        bool mDoubleJump = false;

        //是否卡墙跳
        bool mStuckJump = false;

        //是否在地面
        bool mGrounded = false;

        //碰撞体
        BoxCollider2D mCollider2D;

        Rigidbody2D mRigidbody2D;

        UnitColliderState2D mUnitColliderState2D;

        Transform mGroundCheck;



		[SerializeField]
		[Tooltip("水平的速度")]
		private float horizontalSpeed = 4.0f; //水平速度
		[SerializeField]
		[Tooltip("跳跃施加给Player的力")]
        private float jumpForce = 300;
		[SerializeField]
		[Tooltip("二段跳施加的力")]
        private float doubleJumpForce = 250;
		[SerializeField]
		[Tooltip("卡砖跳施加的力")]
        private float stuckJumpForce = 200;
		[SerializeField]
		[Tooltip("被扔出去施加的力")]
        private Vector2 throwForce = new Vector2(500,500);

		private void Awake()
        {
            mRigidbody2D = GetComponent<Rigidbody2D>();
            // Needs a child named GroundCheck and a child SpriteRenderer whose object also has a
            // BoxCollider2D.
            mGroundCheck = transform.Find("GroundCheck");
            mCollider2D = GetComponentInChildren<SpriteRenderer>().GetComponent<BoxCollider2D>();
        }

        public void setHorizontalDir(float x)
        {
            mInputX = x;
        }

        public void jump()
        {
            mInputJump = true;
        }

        public void initColliderState(UnitColliderState2D state)
        {
            mUnitColliderState2D = state;
        }

        public void setCatchState(bool isCatch)
        {
            mUnitColliderState2D.Reset();
            mUnitColliderState2D.ResetSpecial();
            mSingleJump = false;
            mDoubleJump = false;
            mUnitColliderState2D.BeCatch = isCatch;
            if (isCatch)
            {
                // A caught unit is removed from simulation so that the holder can carry it.
                mRigidbody2D.simulated = false;
            }
            else
            {
                mRigidbody2D.simulated = true;
            }
        }

        public void beThrow(bool faceRight)
        {
            mUnitColliderState2D.BeThrow = true;
            mUnitColliderState2D.Stuck = detectStuck();
			if (mUnitColliderState2D.Stuck)
			{
				// A unit thrown inside ground stays unsimulated until a stuck jump adds force.
				mRigidbody2D.simulated = false;

			}
			else
			{
				mRigidbody2D.simulated = true;
			    var dir = new Vector2(throwForce.x, throwForce.y);
			    if (!faceRight)
			    {
			        // Facing left mirrors only x, so the default force (500,500) becomes
			        // (-500,500).
			        dir.x = dir.x * -1;
			    }
				mRigidbody2D.AddForce(dir);
			}

        }


        public bool isBeCatch
        {
            get
            {
                return mUnitColliderState2D.BeCatch;
            }
        }


        public void frameUpdate(float delta)
        {
            //当被扔出去  只能Stuck跳  被扔的单位无法自己起跳
            if(mUnitColliderState2D.BeThrow && !mUnitColliderState2D.Stuck)
            {
                mInputJump = false;
            }

            //卡砖的情况下
            if(mUnitColliderState2D.Stuck)
            {
                mSingleJump = false;
                mDoubleJump = false;
                mStuckJump = false;

                if(mInputJump)
                {
                    mStuckJump = true;
                    mInputJump = false;
                    mRigidbody2D.simulated = true;
                    mUnitColliderState2D.Stuck = false;
                    mRigidbody2D.AddForce(new Vector2(0, stuckJumpForce));

                }
            }
            else
            {
                // Grounded when the segment from the unit to its GroundCheck child crosses a
                // collider on the "Ground" layer.
                mGrounded = Physics2D.Linecast(transform.position, mGroundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
                mUnitColliderState2D.Bottom = mGrounded;

                if (mGrounded)
                {
                    mSingleJump = false;
                    mDoubleJump = false;
                    mStuckJump = false;

                    if (mUnitColliderState2D.BeThrow)
                    {
                        mUnitColliderState2D.BeThrow = false;
                    }

                    if (mInputJump)
                    {
                        mRigidbody2D.AddForce(new Vector2(0, jumpForce));
                        mInputJump = false;
                        mSingleJump = true;
                    }
                }
                else
                {
                    if (mInputJump)
                    {
                        // A double jump needs a single jump from the ground first, so walking off
                        // a ledge gives no air jump.
                        if (mSingleJump)
                        {
                            mSingleJump = false;
                            mDoubleJump = true;
                            mRigidbody2D.AddForce(new Vector2(0, doubleJumpForce));
                        }
                        mInputJump = false;
                    }
                }
            }

			if (!mUnitColliderState2D.BeThrow)
			{
				// Horizontal velocity is overwritten from input each frame while the vertical
				// velocity is kept; thrown units keep their physics-driven velocity instead.
				Vector2 ve = new Vector2(mInputX * horizontalSpeed, mRigidbody2D.velocity.y);
				mRigidbody2D.velocity = ve;
				EventCenter.Broadcast(EGameEvent.Character_AnimValueHorizontal, gameObject.GetInstanceID(), ve.x);
				EventCenter.Broadcast(EGameEvent.Character_AnimValueVertical, gameObject.GetInstanceID(), ve.y);
			}
        }

        bool detectStuck()
        {
            Vector2 bornPos;
            bornPos = new Vector2(mCollider2D.offset.x * transform.localScale.x + transform.position.x, mCollider2D.offset.y * transform.localScale.y + transform.position.y);
            {
                Vector2 scale;
                scale = new Vector2(mCollider2D.size.x * transform.localScale.x, mCollider2D.size.y * transform.localScale.y);
                {
                    // A zero-distance box cast at the collider's centre, sized by the scaled
                    // collider, acts as an overlap test against the "Ground" layer.
                    RaycastHit2D hit = Physics2D.BoxCast(bornPos, scale,  0.0f, Vector2.one,0.0f,1<<LayerMask.NameToLayer("Ground"));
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
