/*
 * Runs per-frame movement for a player character. updateMove first builds a horizontal speed from
 * input, a throw or a death push. It then builds a vertical speed from the stuck, ground, ceiling
 * or air state, including single and double jumps. That speed is scaled by a capped frame time,
 * rounded to thousandths and passed to Move. Move resolves collisions, clamps the position and
 * derives Velocity. updateMove then packs position, speeds, direction and a bit field of flags
 * into a SyncEvent, which only the host broadcasts; setSyncData applies such an event on receipt.
 * Jump, SetInputPlayerHorizontalSpeed and leaveLevelGate only record input that the next
 * updateMove consumes.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using System.Linq;



using FenteDor.Unit.Character;

using FenteDor.Unit.Skill;

using FenteDor.Unit.Weapon;

using FenteDor.Buff;

using FenteDor.ResInfo;

using FenteDor.Net;

namespace FenteDor.Unit
{

    public class UnitMoveCharacter : UnitMoveCommon
    {
        [SerializeField]
        [Tooltip("单跳的 y轴 速度")]
        private float singleJump_speed = 10f;
        [SerializeField]
        [Tooltip("双跳的 y轴 速度")]
        private float doubleJump_speed = 8f;
        /// <summary>
        /// The jump locks mark that the single or double jump has been used. They are cleared on
        /// ground, while stuck and on catch changes, so a ground jump leaves one air jump, and
        /// walking off a ledge leaves both.
        /// </summary>
        private  bool isDoubleJumpLock =false;
        private bool isSingleJumpLock = false;
        [SerializeField]
        [Tooltip("被卡墙 人物跳跃的像素点 (0.1f == 10像素点)")]
        private float StuckJumpStep = 0.1f;

        /// <summary>
        /// While stuck, this makes Move lift the character by StuckJumpStep every frame. That step
        /// is a fixed distance, not scaled by frame time.
        /// </summary>
        private bool isStuckJump = false;

        /// <summary>
        /// Set by jump plus down on the ground. MoveVertical then lets the character drop through
        /// the one-way platform it stood on last frame. Every ground frame clears it, so it only
        /// lasts for the frame of the input.
        /// </summary>
        private bool isDownJump = false;

		private bool isRight = true;

		private int inputX = 0;

		/// <summary>
		/// Input flags written by Jump and leaveLevelGate and consumed by updateMove; isInputJump
		/// is cleared once a branch uses or rejects it.
		/// </summary>
		private bool isInputJump = false;
		private bool isInputDown = false;
        /// <summary>
        /// Set by setEffectWithDeath: a dead character then moves horizontally by fallSpeed.x.
        /// MoveVertical clears it on landing.
        /// </summary>
        private bool mMoveByFallSpeed = false;

		/// <summary>
		/// Set by setAbsoluteSpeed. The y value replaces the vertical speed on the next grounded
		/// frame, even over a jump, and mAbsoluteSpeedSet is then cleared.
		/// </summary>
		private Vector2 mAbsoluteSpeed = Vector2.zero;

        private Queue<SyncEvent> mSyncDataList = new Queue<SyncEvent>();

		public UnitMoveCharacter ()
		{
            
		}

        private float mTargetX = 0f;

        /// <summary>
        /// Set once leaving is requested; updateMove then stops counting time and ignores input
        /// until InLevelGate is set false.
        /// </summary>
        private bool mInLevelGate = false;

        private bool mLeavingGate = false;

        /// <summary>
        /// Seconds spent in the gate so far, compared against mCharacterBase.mSelectLevelLockTime
        /// before a jump may leave.
        /// </summary>
        private float mInLevelGateTime = 0f;

        private bool mAbsoluteSpeedSet = false;

        public bool InLevelGate
        {
            get
            {
                return mInLevelGate;
            }

            // Entering and leaving both restart the gate timer; only leaving clears the leaving
            // flag, so re-entry starts fresh, and the contacts kept from before the gate: the
            // character comes out above the gate, off the ground it stood on.
            set
            {
                mInLevelGate = value;
                if (!mInLevelGate)
                {
                    mLeavingGate = false;
                    _colState2D.Reset();
                }

                mInLevelGateTime = 0f;
            }
        }

		FenteDor.Unit.Character.CharacterBase mCharacterBase;
		protected override void Awake ()
		{
			base.Awake ();
			mCharacterBase = GetComponentInParent<FenteDor.Unit.Character.CharacterBase> ();
		}

		/// <summary>
		/// True when facing right. It keeps the last nonzero input direction, so releasing the keys
		/// does not turn the character.
		/// </summary>
		public bool CharacterDicteration
		{
			get
			{
				return isRight;
			}
		}

		/// <summary>
		/// Advances the character by one frame of Time.deltaTime, then builds and possibly
		/// broadcasts the sync event.
		/// </summary>
		public override void updateMove ()
		{
			// While in a gate there is no movement or sync. A jump leaves only once the lock time
			// has passed; with a lock of 1.5 s, a jump at 1.0 s is discarded and must be pressed
			// again.
			if (InLevelGate) 
			{
                if (mLeavingGate)
                {
                    return;
                }
                mInLevelGateTime += Time.deltaTime;

                if (mInLevelGateTime - mCharacterBase.mSelectLevelLockTime >=0 &&  isInputJump)
                {
                    mLeavingGate = true;
                    mCharacterBase.enterLeveGate(false, null);
                }
                isInputJump = false;
				return;
			}
            // needImediateSync forces a host broadcast this frame; Param collects flag bits filled
            // in below.
            bool needImediateSync = false;
            SyncEvent syncData = new SyncEvent();
            syncData.Param = 0;
            // A caught character skips all of its own movement but still runs ChangePos and the
            // sync below.
            if (!IsBeCatch)//在没有被抓取
			{
                                // Returning here skips the sync too, so a stunned character sends
                                // nothing on this frame.
                                if (mCharacterBase.mBuffManager.CheckHasSuchBuff(Affix.EffectType.Stunned))
                {
                    return;
                }
                // Caps the frame time at 0.066 s: a 0.1 s hitch is treated as 0.066 s, which
                // bounds the length of a single step.
                mFrameTime = Time.deltaTime;
				if (mFrameTime - 0.066f > 0)
				{
					mFrameTime = 0.066f;
				}
				//水平方向移动

				Vector3 delta = Vector3.zero;
                if (InLevelGate)
                {
                    if (mLeavingGate)
                    {
                        return;
                    }
                    mInLevelGateTime += UnityEngine.Time.deltaTime;
                    if (mInLevelGateTime - mCharacterBase.mSelectLevelLockTime >= 0 && isInputJump)
                    {
                        mLeavingGate = true;
                        mCharacterBase.enterLeveGate(false,null);
                    }
                    isInputJump = false;
                    return;
                }
                // Thrown characters take horizontal speed from fallSpeed.x and reverse it on a
                // side contact, so a speed of 5 becomes -5 and is synced at once. Jump input is
                // dropped unless stuck, so only a stuck jump survives a throw.
                if (IsBeThrow)
				{
					if (!IsStuck)
					{
						isInputJump = false;
					}
                    delta.x = fallSpeed.x;

					if (IsColliderHorizontal) 
					{
						needImediateSync = true;
						delta.x *= -1;
					}

				}
				else if (!mCharacterBase.isDead)
				{
					// Live characters move at inputX times horizontalSpeed, and input always wins
					// over the target walk.
					if (inputX != 0) 
					{
						delta.x = inputX * horizontalSpeed;
					}
					else if (mTargetX != 0)
					{
						Vector3 pos = transform.position;
						float x = pos.x;

						if (isRight) 
						{
							if (x < mTargetX) 
							{
								if (x + horizontalSpeed * mFrameTime >= mTargetX) 
								{
									delta.x = (mTargetX - x)/mFrameTime;

									mTargetX = 0f;
								}
								else 
								{
									delta.x = horizontalSpeed;
								}
							} 
							else 
							{
								delta.x = (mTargetX - x)/mFrameTime;
							}
						} 
						else 
						{
							if (x > mTargetX) 
							{
								if (x - horizontalSpeed * mFrameTime <= mTargetX) 
								{
									delta.x = (mTargetX - x)/mFrameTime;

									mTargetX = 0f;
								}
								else 
								{
									delta.x = -horizontalSpeed;
								}
							} 
							else 
							{
								delta.x = (mTargetX - x)/mFrameTime;
							}
						}
					}			
				}
                else if (mMoveByFallSpeed)
                {
                    delta.x = fallSpeed.x;
                    if (IsColliderHorizontal)
                    {
                        delta.x *= -1;
                    }
                }
                delta.y =0;

				// Stuck: all speed and both jump locks are cleared, and jump input becomes a stuck
				// jump that Move carries out.
				if (IsStuck)//卡墙检测
				{
					fallSpeed = Vector2.zero;
					delta = fallSpeed;
					isSingleJumpLock = false;
					isDoubleJumpLock = false;
                    isStuckJump = false;
                    
                    if (isInputJump)//卡墙里强行跳
					{
						isInputJump = false;
						if (IsStuck)
						{
							isStuckJump = true;
						}
					}
				}
				else if (IsGround)//在地上
				{
                    if(fallSpeed.y < 0)
                    {
                        fallSpeed.y = 0;
                    }
                    isSingleJumpLock = false;
					isDoubleJumpLock = false;
                    isStuckJump = false;
                    isDownJump = false;
                    delta.y = 0;

                    fallSpeed.y -= grivity * mFrameTime;
                    delta.y = fallSpeed.y;
                    delta.y = Mathf.Clamp(delta.y, -maxFallSpeed, maxFallSpeed);
					bool breakAbsoluteSpeed = false;
                    // Jump with down starts a down jump with no upward speed; otherwise it is a
                    // single jump, marked by Param bit 4.
                    if (isInputJump)
					{
						needImediateSync = true;
						breakAbsoluteSpeed = true;
						isInputJump = false;
						if (IsStuck)
						{
							isStuckJump = true;
						}
						if (isInputDown) 
						{
							isDownJump = true;
						}
                        else
                        {
                            fallSpeed.y = singleJump_speed;
                            delta.y = fallSpeed.y;
                            isSingleJumpLock = true;
                            syncData.Param |= (1 << 4);

                            if (Utility.isLocalPlayer(mCharacterBase.mPlayerID))
                            {	            
                                mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                            }
                        }					
					}
                    // An absolute speed overrides the jump speed. Otherwise, standing still with
                    // no jump zeroes the vertical step, and Move keeps Bottom from the previous
                    // frame.
                    if (mAbsoluteSpeedSet)
                    {
                        fallSpeed.y = mAbsoluteSpeed.y;
                        delta.y = fallSpeed.y;
                        mAbsoluteSpeedSet = false;
                    }
                    else
                    {
                        if (!breakAbsoluteSpeed && delta.x == 0f)
                        {
                            delta.y = 0f;
                        }
                    }
				}
				else if (IsTop)//在边缘
				{
                    fallSpeed.y *= -1;
                    delta.y = fallSpeed.y;
                    delta.y = Mathf.Clamp(delta.y, -maxFallSpeed, maxFallSpeed);
				}
				else//在空中
				{
                    fallSpeed.y -= grivity * mFrameTime;
                    delta.y = fallSpeed.y;
                    delta.y = Mathf.Clamp(delta.y, -maxFallSpeed, maxFallSpeed);
					if (isInputJump)
					{
						isInputJump = false;
						if (!isSingleJumpLock)
						{
							needImediateSync = true;
							fallSpeed.y = singleJump_speed;
                            delta.y = fallSpeed.y;
                            isSingleJumpLock = true;
                            syncData.Param |= (1 << 4);
                            if (Utility.isLocalPlayer(mCharacterBase.mPlayerID))
                            {	            
                                mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                            }
                        }
						else if (!isDoubleJumpLock)
						{
							needImediateSync = true;
                            fallSpeed.y = doubleJump_speed;
                            delta.y = fallSpeed.y;
                            isDoubleJumpLock = true;
                            syncData.Param |= (1 << 5);

                            if (Utility.isLocalPlayer(mCharacterBase.mPlayerID))
                            {	            
                                mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                            }
                            mCharacterBase.doubleJumpAni ();
                            EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeDoubleJump, gameObject.GetInstanceID());
						}
					}
				}
				// fallSpeed keeps the per-second velocity; delta becomes this frame's
				// displacement.
				fallSpeed = delta;
				delta *= mFrameTime;

                // Casting truncates toward zero to 0.001 units: 0.01234 becomes 0.012 and -0.0057
                // becomes -0.005.
                int intVar = (int)(delta.x*1000);
                delta.x = intVar * 0.001f;

                intVar = (int)(delta.y * 1000);
                delta.y = intVar * 0.001f;


                Move(ref delta);
            }
            // Runs even when caught, before the sync data reads the position.
            ChangePos();



            // The IDs come back as strings; ulong.Parse and int.Parse throw if they are not
            // numeric.
            syncData.Uid = ulong.Parse(Utility.getSessionID(mCharacterBase.mPlayerID));
            syncData.LocalID = int.Parse(Utility.getLocalID(mCharacterBase.mPlayerID));
            syncData.Pos = new Position2();
            // Values are sent in hundredths, truncated: x = 1.237 is sent as 123, and setSyncData
            // multiplies by 0.01.
            syncData.Pos.X = (int)(transform.position.x * 100);
            syncData.Pos.Y = (int)(transform.position.y * 100);
            syncData.FallSpeed = new Position2();
            syncData.FallSpeed.X = (int)(fallSpeed.x * 100);
            syncData.FallSpeed.Y = (int)(fallSpeed.y * 100);
            syncData.Velocity = new Position2();
            syncData.Velocity.X = (int)(Velocity.x * 100);
            syncData.Velocity.Y = (int)(Velocity.y * 100);

            // Param bits: 0 bottom, 1 caught, 2 thrown, 3 stuck, 4 single jump, 5 double jump.
            syncData.Dir = inputX;
            if (_colState2D.Bottom)
            {
                syncData.Param |= (1 << 0);
            }

            if (_colState2D.BeCatch)
            {
                syncData.Param |= (1 << 1);
            }

            if (_colState2D.BeThrow)
            {
                syncData.Param |= (1 << 2);
            }

            if (_colState2D.Stuck)
            {
                syncData.Param |= (1 << 3);
            }

            // Only the host broadcasts. checkPickUp is evaluated first on every host frame and may
            // edit syncData through ref, before the other triggers are checked.
            if (Singleton<CustomSteamClient>.Instance.isHost())
            {
                if (mCharacterBase.mCharCatch.checkPickUp(ref syncData, IsBeThrow) || needImediateSync || mNeedSync || Singleton<CustomSteamClient>.Instance.needSync())
                {
                    Singleton<CustomSteamClient>.Instance.broadcastPlayerSyncData(syncData);
                    mNeedSync = false;
                }
            }            
		}


        /// <summary>
        /// When in a gate, the leave request goes to the network client and no input flag is set.
        /// </summary>
        public override void Jump(bool inputDown)
        {
            if (mInLevelGate)
            {
                Singleton<CustomSteamClient>.Instance.leaveLevelGate(mCharacterBase.mPlayerID);
            }
            else
            {
                isInputDown = inputDown;
                isInputJump = true;

                // Jump input escapes a catch unless stunned. Without a server the owner is told
                // via an event; the host removes the caught status. The input flags above are set
                // even when stunned.
                if (IsBeCatch)
                {
                    if (mCharacterBase.mBuffManager.CheckHasSuchBuff(Affix.EffectType.Stunned))
                    {
                        return;
                    }
                    if (mCharacterBase.withNoServer())
                    {
                        EventCenter.Broadcast<int>(EGameEvent.Pick_ClearOwnerChildStatus, this.gameObject.GetInstanceID());

                    }
                    if (Singleton<CustomSteamClient>.Instance.isHost())
                    {
                        Singleton<CustomSteamClient>.Instance.removeBeCatchStatus(mCharacterBase.mPlayerID);
                    }
                }
            }
        }


        /// <summary>
        /// Applies a death push and forces a sync. On ground the vertical part is made upward, so
        /// (3, -5) becomes (3, 5), and any throw is cancelled.
        /// </summary>
        public void setEffectWithDeath(Vector2 speed)
        {
            mNeedSync = true;
            fallSpeed = speed;
            mMoveByFallSpeed = true;
            if (IsGround)
            {
                fallSpeed.y = Mathf.Abs(fallSpeed.y);
            }
            if (IsBeThrow)
            {
                _colState2D.BeThrow = false;
            }
        }

        public override void Move(ref Vector3 delta)
        {

            // The previous frame's contacts are saved before Reset, for landing and for keeping
            // Bottom.
            _lastFramIsGround = IsGround;
            _lastFrameIsLeft = _colState2D.Left;
            _lastFrameIsRight = _colState2D.Right;
            _colState2D.Reset();
            // Stuck characters do not move sideways; DetentStuckWithoutMove recomputes Stuck
            // without moving.
            if (_colState2D.Stuck)
            {
                fallSpeed = Vector2.zero;
                delta.y = 0;
                _colState2D.Stuck = DetentStuckWithoutMove();
                if (isStuckJump)
                {
                    delta.y = StuckJumpStep;
                }
            }
            else
            {
                // Each axis is resolved alone, then diagonally only if both remain. Steps of 0.001
                // or less skip the collision checks but are still added to the position.
                if (Mathf.Abs(delta.x) > 0.001f)
                {
                    MoveHorizontal(ref delta);
                }
                if (Mathf.Abs(delta.y) > 0.001f)
                {
                    MoveVertical(ref delta);
                }
                if (Mathf.Abs(delta.x) > 0.001f && Mathf.Abs(delta.y) > 0.001f)
                {
                    MoveHAndV(ref delta);
                }
                // Standing still after a grounded frame keeps the character counted as on the
                // ground.
                if (delta.y == 0 && _lastFramIsGround)
                {
                    _colState2D.Bottom = true;
                }
            }
            delta.z = 0;// 防止人物进入0层
            Vector3 position = transform.position;
            position.x += delta.x;
            position.y += delta.y;

            // A step that would end at y <= -5 keeps the old y. An x beyond the left or right
            // bound is reset just inside it, so x = -9.5 becomes -9.42.
            if (position.y <= -5)
            {
                position.y = transform.position.y;
            }

            if (position.x + 9.44f <= 0)
            {
                position.x = -9.42f;
            }

            if (position.x - 9.43f >= 0)
            {
                position.x = 9.41f;
            }

            transform.position = position;

            // Velocity is the actual displacement after collisions, per second, and drives the
            // animation events below.
            if (mFrameTime > 0f)
            {
                Velocity = delta / mFrameTime;
            }

            IgnoreOneWayPlatforms = false;
            EventCenter.Broadcast<int, float>(EGameEvent.Character_AnimValueHorizontal, gameObject.GetInstanceID(), Velocity.x);
            EventCenter.Broadcast<int, float>(EGameEvent.Character_AnimValueVertical, gameObject.GetInstanceID(), Velocity.y);
        }

        /// <summary>
        /// Shifts the collider offset by the vertical step and tests for overlaps. On a hit, it
        /// steps back 0.01 world units at a time until clear, then shortens delta to the contact
        /// distance.
        /// </summary>
        protected override void MoveVertical(ref Vector3 delta)
        {
            bool goingDown = delta.y < 0;

            // One-way platforms are only tested while moving down.
            ContactFilter2D filterTemp = new ContactFilter2D();
            LayerMask tempMask = _obstacleMask;
            if (goingDown)
            {
                tempMask = tempMask | _onewayPlatformsMask;
            }
            filterTemp.SetLayerMask(tempMask);

            Collider2D collider = mCollider2D;
            Vector3 temp = collider.offset;

            // OverlapCollider fills at most the array length, so only five overlaps are seen per
            // test.
            Collider2D[] colliders = new Collider2D[5];

            Vector2 vecTemp = temp;
            collider.offset = vecTemp;
            List<int> ignoreList = new List<int>();

            // Overlaps before moving are recorded, and those one-way platforms are ignored
            // afterwards, letting a character already inside one pass through it. The check
            // compares the whole mask value with one layer bit.
            int m = collider.OverlapCollider(filterTemp, colliders);
            if (m > 0)
            {
                for (int i = 0; i < m; i++)
                {
                    int layer = 1 << colliders[i].gameObject.layer;
                    if (layer == _onewayPlatformsMask.value)
                    {
                        int id = colliders[i].gameObject.GetInstanceID();
                        ignoreList.Add(id);
                    }
                   
                }


            }
            Vector2 offset = vecTemp;
            float dir_y = 0;
           
            dir_y = mCollider2D.transform.localScale.x;
            // d converts world distance to offset units: with scales of 2 and 1, a step of -0.1
            // moves the offset by -0.05.
            float d = transform.localScale.y * dir_y;

          

            float ys = delta.y / d;

            offset.y += ys * mColliderOffsetDir.y;

            collider.offset = offset;
            Collider2D[] colliders1 = new Collider2D[5];
            int num = collider.OverlapCollider(filterTemp, colliders1);
            if (num > 0)
            {
                colliders1 = colliders1.Take(num).ToArray();
                var cList = colliders1.Where(c => ignoreList.FindIndex(g=> g == c.gameObject.GetInstanceID()) == -1).ToArray();
                num = cList.Length;
                if (num > 0)
                {
                    // Only the first remaining overlap decides the one-way checks.
                    GameObject go = cList[0].gameObject;
                    int layer = 1 << go.layer;

                    // A down jump from a one-way platform keeps falling at fallSpeed.y times the
                    // capped mFrameTime, rounded the same way.
                    if (isDownJump && layer == _onewayPlatformsMask.value && _lastFramIsGround)
                    {
                        delta.y = fallSpeed.y * mFrameTime;

                        int deltca = (int)(delta.y * 1000);
                        delta.y = deltca * 0.001f;

                        collider.offset = temp;
                        return;
                    }
                    // Moving up through a one-way platform is never blocked.
                    if (!goingDown && layer == _onewayPlatformsMask.value)
                    {
                        collider.offset = temp;
                        return;
                    }

                    // Steps the offset against the travel direction until nothing overlaps, so a
                    // penetration of 0.034 takes 4 steps and backs off 0.04.
                    float step = 0.01f / d;
                    float stepDir = !goingDown ? -step * mColliderOffsetDir.y : step * mColliderOffsetDir.y;

                    float deltaDis = 0;
                    while (num > 0)
                    {
                        deltaDis += stepDir;
                        offset.y += stepDir;
                        collider.offset = offset;

                        Collider2D[] collidersStep = new Collider2D[5];
                        num = collider.OverlapCollider(filterTemp, collidersStep);
                        Collider2D[] temparray = collidersStep.Take(num).ToArray();

                        temparray = temparray.Where(c => ignoreList.FindIndex(g => g == c.gameObject.GetInstanceID()) == -1).ToArray();
                        num = temparray.Length;
                    }

                    deltaDis *= d;
                    if (goingDown)
                    {
                        // Landing after a grounded frame means no vertical move; otherwise the
                        // step is cut at the contact. Landing ends a throw and a death push.
                        if (_lastFramIsGround)
                        {
                            delta.y = 0;
                        }
                        else
                        {
                            delta.y += deltaDis * mColliderOffsetDir.y;
                        }

                        _colState2D.Bottom = true; 
                        if (IsBeThrow)
                        {
                            _colState2D.BeThrow = false;
                        }

                        if (mMoveByFallSpeed)
                        {
                            mMoveByFallSpeed = false;
                        }
                    }
                    else
                    {
                        // On a ceiling the step is pulled back by the skin, and upward speed is
                        // zeroed unless thrown.
                        delta.y += deltaDis * mColliderOffsetDir.y;
                        delta.y -= _skin;
                        _colState2D.Top = true;
                        if (!IsBeThrow)
                        {
                            fallSpeed.y = 0f;
                        }
                    }
                   
                }
            }
            // The offset is restored on every path, so the probes never leave the collider moved.
            collider.offset = temp;
        }


     
        /// <summary>
        /// Any catch change resets both jump locks, so a released character has both jumps again.
        /// </summary>
        public override void SetCatchChange(bool beCatch)
        {
            base.SetCatchChange(beCatch);
            isSingleJumpLock = false;
            isDoubleJumpLock = false;
        }

        public override void setCatchStateWithNoCatch(bool beCatch)
        {
            base.setCatchStateWithNoCatch(beCatch);
            isSingleJumpLock = false;
            isDoubleJumpLock = false;
        }

		/// <summary>
		/// A direction change forces a sync; zero input keeps the current facing.
		/// </summary>
		public override void SetInputPlayerHorizontalSpeed (int x)
		{
			if (inputX != x)
			{
				mNeedSync = true;
			}
            inputX = x;
            if (inputX > 0) 
            {
                isRight = true;
            }
            else if(inputX < 0)
            {
                isRight = false;
            }
		}

        /// <summary>
        /// Events from a different game state are ignored. Otherwise the contact flags, speeds,
        /// facing and jump effects are applied, with the jump sound only for the local player.
        /// </summary>
        public void setSyncData(SyncEvent data)
        {
            if (data.GameState != (int)Singleton<CustomSteamClient>.Instance.gameState)
            {
                return;
            }
            _colState2D.Bottom = (data.Param & (1 << 0)) != 0;
            _colState2D.Stuck = (data.Param & (1 << 3)) != 0;

            fallSpeed.x = data.FallSpeed.X * 0.01f;
            fallSpeed.y = data.FallSpeed.Y * 0.01f;

            Velocity.x = data.Velocity.X * 0.01f;
            Velocity.y = data.Velocity.Y * 0.01f;

            mCharacterBase.mCharRenderState.SetFaceDirector(data.Dir);
            if (Utility.isLocalPlayer(mCharacterBase.mPlayerID))
            {
                if ((data.Param & (1 << 4)) != 0)
                {
                    mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                }

                if ((data.Param & (1 << 5)) != 0)
                {
                    mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                }
            }
            

            if ((data.Param & (1 << 5)) != 0)
            {
                mCharacterBase.doubleJumpAni();
            }


            // Position is overwritten only while not caught.
            if (!(_colState2D.BeCatch))
            {
                this.transform.position = new Vector3(data.Pos.X * 0.01f, data.Pos.Y * 0.01f, transform.position.z);
            }

            // Direction 0 keeps the facing; inputX still takes the received value.
            int iDir = data.Dir;
			if(iDir != 0)
			{
            	isRight = iDir > 0 ? true :false;
			}
			inputX = iDir;
			mCharacterBase.mCharCatch.handleSyncData(data , isRight);

            EventCenter.Broadcast<int, float>(EGameEvent.Character_AnimValueHorizontal, gameObject.GetInstanceID(), Velocity.x);
            EventCenter.Broadcast<int, float>(EGameEvent.Character_AnimValueVertical, gameObject.GetInstanceID(), Velocity.y);
        }


        /// <summary>
        /// Only raises the jump flag: updateMove's gate branch leaves once the lock time has
        /// passed, and discards the flag otherwise.
        /// </summary>
        public void leaveLevelGate()
        {
            if (!InLevelGate)
            {
                return;
            }
            isInputJump = true;
        }

        /// <summary>
        /// fallSpeed is set at once, but only the thrown or death-push branches read fallSpeed.x.
        /// The y value is applied on the next grounded frame.
        /// </summary>
        public void setAbsoluteSpeed(Vector2 speed)
        {
            mAbsoluteSpeedSet = true;
            mAbsoluteSpeed = speed;
            fallSpeed = speed;
        }
	}
}
