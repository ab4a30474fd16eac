/*
 * Moves a loose 2D object each frame: it integrates gravity, bounce and floor friction into a
 * stored velocity, then resolves the frame's displacement against colliders. It resolves
 * collisions by trying the move through shifted collider offsets. The data path is updateMove
 * turning fallSpeed into a displacement, then Move, which runs MoveHorizontal, MoveVertical and
 * MoveHAndV before writing the transform and Velocity. ChangePos can then re-anchor the object on
 * X. The host broadcasts position, velocity and contact flags through CustomSteamClient, and peers
 * apply them in syncData. BeThrow, SetPosition and SetBoomEffectSpeed share fallSpeed and set
 * mNeedSync to force the next broadcast.
 */
using System;
using UnityEngine;
using FenteDor.Net;
using System.Linq;
using System.Collections.Generic;

namespace FenteDor.Unit
{
	public class UnitMoveCommon : UnitMoveBase
	{
		/// <summary>
		/// Gap left after a pushback for non-player items: subtracted from a rightward or upward
		/// correction and added to a leftward one.
		/// </summary>
		[SerializeField]
		protected float _skin = 0.02f;

		[SerializeField]
		[Tooltip("水平的速度")]
		protected float horizontalSpeed = 4f;

		[SerializeField]
		[Range(0f, 1f)]
		[Tooltip("x 轴帅衰减的速度")]
		protected float AttenuateX = 0.2f;

		[SerializeField]
		[Range(0f, 1f)]
		[Tooltip("y 轴衰减的速度")]
		protected float AttenuateY = 0.2f;

		[SerializeField]
		[Tooltip("最大的下落速度")]
		protected float maxFallSpeed = 900;

		/// <summary>
		/// Bounce threshold: a downward speed on the ground must exceed this for the object to
		/// rebound; at or below it the object settles.
		/// </summary>
		[SerializeField]
		[Tooltip("回弹速度的最大值 小于这个数值 对应轴速度清空")]
		protected float VibrationSpeedMax = 1.32f;

		[SerializeField]
		[Tooltip("被扔出去 水平速度大小")]
		protected float DropHorizontalSpeed = 5f;

		[SerializeField]
		[Tooltip("被扔出去 垂直速度大小")]
		protected float DropVerticalSpeed = 5f;

		/// <summary>
		/// Velocity in world units per second, carried between frames; network messages carry it in
		/// hundredths.
		/// </summary>
		protected Vector2 fallSpeed;

		/// <summary>
		/// Per-frame displacement caps applied in Move after collision resolution, e.g. delta.x 0.6
		/// becomes 0.48.
		/// </summary>
		protected float mMoveMaxSepeedY = 0.24f;

		protected float mMoveMaxSepeedX = 0.48f;

		/// <summary>
		/// Set by setCatchStateWithNoCatch; while caught, only this state keeps broadcasting
		/// position.
		/// </summary>
		private bool mFrogState;

		/// <summary>
		/// Forces the host to consider a broadcast on the next update; cleared there whenever that
		/// check runs.
		/// </summary>
		protected bool mNeedSync;

		private bool mIsRayRun;

		private float mRay;

		/// <summary>
		/// Value restored by CanelAttenuateX(false), which replaces any inspector value of
		/// AttenuateX.
		/// </summary>
		private float mRemberAttenuateX = 0.4f;

		public Transform RayPos { get; set; }

		public bool IsRayRun
		{
			set
			{
				mIsRayRun = value;
			}
		}

		public float RayNum
		{
			get { return mRay; }
			set { mRay = value; } 
		}

		/// <summary>
		/// Applies a host message: positions and speeds arrive in hundredths, so X = 1250 becomes
		/// 12.5, and Param bits 1, 2 and 4 carry left, right and bottom contact.
		/// </summary>
		public override void syncData(PropsSyncEvent data)
		{
			if (IsBeCatch)
			{
				return;
			}
			fallSpeed.x = data.FallSpeed.X * 0.01f;
			fallSpeed.y = data.FallSpeed.Y * 0.01f;
			_colState2D.Left = ((data.Param & 0x1) != 0);
			_colState2D.Right = ((data.Param & 0x2) != 0);
			_colState2D.Bottom = ((data.Param & 0x4) != 0);
			// A magic object with zero speed keeps its local position, but its speed and contact
			// flags are still updated.
			if (_colState2D.IsMagic && fallSpeed.x == 0 && fallSpeed.y == 0)
			{
				// 如果魔法块是不动的的下落速度为 0 现在 直接返回 现在魔法快走网络同步会卡顿，就不进行网络同步了
				return;
			}
			// Z is kept from the local transform because only X and Y are sent.
			transform.position = new Vector3(data.CurrentPos.X * 0.01f, data.CurrentPos.Y * 0.01f, transform.position.z);
		}

		/// <summary>
		/// Runs one movement step: it builds the velocity, converts it to a displacement, resolves
		/// collisions, then lets the host broadcast changes.
		/// </summary>
		public override void updateMove()
		{
			if (IsBeCatch)
			{
				/// 如果被抓住了 只有青蛙的状态需要进行同步的工作
				if (mFrogState)
				{
					CustomSteamClient.Instance.sendPropsSyncEvent(mUnitControl.identify, transform.position, fallSpeed, _colState2D.Left, _colState2D.Right, _colState2D.Bottom, _colState2D.IsMagic);
				}
				return;
			}
			// Frame time is capped at 0.066 s, so a long stall moves the object as if it were one
			// slow frame, not a jump.
			mFrameTime = Time.deltaTime;
			// 帧数耗时过大 直接忽略
			if (mFrameTime - 0.066f > 0)
			{
				mFrameTime = 0.066f;
			}
	
			Vector3 curSpeed = Vector3.zero;
			curSpeed.y = fallSpeed.y;
			curSpeed.x = fallSpeed.x;

			// In the magic state the stored velocity passes through unchanged, with no gravity,
			// bounce or friction.
			if (!_colState2D.IsMagic)
			{
				// 当是魔法状态的时候不进行 速度递减和 下落
				if (IsStuck)
				{
					fallSpeed = Vector2.zero;
					curSpeed = fallSpeed;
				}
				else
				{
					if (IsGround)
					{
						// 地面特殊处理 往下降低速度 做回弹处理
						if (curSpeed.y < 0)
						{
							// 是否需要取消 回弹衰减
							if (Mathf.Abs(curSpeed.y) > VibrationSpeedMax)
							{
								// Bounce: for y = -10 and AttenuateY 0.2 the new y is 8, or 10 if
								// a blast set the cancel flag, which is consumed once.
								if (CanRevertVertical)
								{
									if (mCancelAttenuateVertical)
									{
										// 取消处理
										mCancelAttenuateVertical = false;
									}
									else
									{
										curSpeed.y *= 1 - AttenuateY;
									}
									curSpeed.y *= -1;
								}
							 else
								{
									// When bouncing is not allowed, a one-frame gravity step keeps
									// the object pressed to the floor.
									curSpeed.y = -grivity * mFrameTime;
								}
							}
							else
							{
								// 不能回弹向上  回弹到底 
								curSpeed.y = -grivity * mFrameTime;
								// 有摩擦力的话 就清除 来回弹动的速度
								if (AttenuateX > 0)
								{
									// Below the bounce threshold, friction wipes X, and a zero X
									// also zeroes Y, so the object stops fully instead of
									// jittering.
									curSpeed.x = 0;
								}
								if (curSpeed.x == 0)
								{
									// 垂直为 0 不然掉落的时候  会抖动
									curSpeed.y = 0;
								}
							}
						}
						// Floor friction only acts above 0.5: with AttenuateX 0.2, 3 becomes 2.4;
						// slower X is left as is.
						if (Mathf.Abs(curSpeed.x) > 0.5f)
						{
							// 衰减操作  回弹速度 -> 0
							curSpeed.x *= (1 - AttenuateX);
						}
					}
					else if (IsTop)
					{
						// Hitting a ceiling reverses the stored vertical speed itself, not just
						// this frame's copy.
						fallSpeed.y = fallSpeed.y * -1;
						curSpeed.y = fallSpeed.y;
						curSpeed.y = Mathf.Clamp(curSpeed.y, -maxFallSpeed, maxFallSpeed);
					}
					else
					{
						// 模拟地球重力 速度增加
						fallSpeed.y -= grivity * mFrameTime;
						// Free flight: gravity has been added to the stored speed, which is
						// clamped to maxFallSpeed either way.
						curSpeed.y = fallSpeed.y;
						curSpeed.y = Mathf.Clamp(curSpeed.y, -maxFallSpeed, maxFallSpeed);
					}
					// A horizontal contact from the previous move reflects X for this frame.
					if (IsColliderHorizontal)
					{
						// 碰撞水平翻转
						curSpeed.x *= -1;
					}
				}

			}

			// 相对应帧数的移动大小
			fallSpeed = curSpeed;
			// 取消抖动 0.0001f
			curSpeed *= mFrameTime;

			// Truncates the displacement toward zero to whole thousandths, e.g. 0.0237 becomes
			// 0.023 and -0.0009 becomes 0.
			int xValue = (int)(curSpeed.x * 1000);
			curSpeed.x = 0.001f * xValue;

			int yValue = (int)(curSpeed.y * 1000);
			curSpeed.y = 0.001f * yValue;

			// Freeze stops this frame's motion but leaves the stored fallSpeed intact, so motion
			// resumes when unfrozen.
			if (_colState2D.IsFreeze)
			{
				curSpeed = Vector3.zero;
			}
			// Move takes curSpeed by ref, so the sync test below sees the resolved, clamped
			// displacement.
			Move(ref curSpeed);
			ChangePos();
			// Peers only simulate locally between host updates and never broadcast.
			if (!CustomSteamClient.Instance.isHost())
			{
				// 当不是主机的时候， 物体的碰撞运动不需要 做任何改变  直接返回 不需要进行网络通知
				return;
			}
			if ( mNeedSync || _colState2D.IsColision || CustomSteamClient.Instance.needSync())
			{
				// A message goes out only if the object moved more than 0.001 or a left, right or
				// bottom contact changed since the previous frame.
				if (Mathf.Abs(curSpeed.x) > 0.001f || Mathf.Abs(curSpeed.y) > 0.001f || _lastFrameIsLeft != _colState2D.Left
					|| _lastFrameIsRight != _colState2D.Right || _lastFramIsGround != _colState2D.Bottom)
				{
					CustomSteamClient.Instance.sendPropsSyncEvent(mUnitControl.identify, transform.position, fallSpeed, _colState2D.Left, _colState2D.Right, _colState2D.Bottom, _colState2D.IsMagic);
				}
				mNeedSync = false;
			}
		}

		/// <summary>
		/// Resolves delta against colliders, caps it, moves the transform, and derives Velocity
		/// from the final delta.
		/// </summary>
		public virtual void Move(ref Vector3 delta)
		{
			// Previous contacts are saved before Reset because the Move* methods read them to
			// decide whether an existing contact should just zero the axis.
			_lastFramIsGround = IsGround;
			_lastFrameIsLeft = _colState2D.Left;
			_lastFrameIsRight = _colState2D.Right;
			_colState2D.Reset();
			if (!_colState2D.IsMagic)
			{
				// 魔法状态 不进行碰撞拉回
				if (_colState2D.Stuck)
				{
					fallSpeed = Vector2.zero;
					delta.y = 0;
				}
				else
				{
					// Order matters: each axis is resolved alone first, and the diagonal pass runs
					// only if both axes still move, catching corners the single-axis tests miss.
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
					// 如果是在上一帧在地面上 而这一帧 y == 0 就说明 这一针还是在地面的
					// 重力大的时候会出现一帧的延迟状态 就是 y == 0 但玩家实际还是因为没有受力 会落下
					// 这些表现基本就是速度太块了 实测比 100 大
					if (delta.y == 0 && _lastFramIsGround)
					{
						// Keeps the grounded state when a resting object's vertical delta was
						// zeroed this frame.
						_colState2D.Bottom = true;
					}
				}
			}
			delta.z = 0;
			// 玩家的可能会很高  速度很大 导致跳过了 对象的检测
			Vector3 locaPos = transform.position;
			// 取消 x 方向的速度 跳过移动  会出错 
			if (Mathf.Abs(delta.x) > mMoveMaxSepeedX)
			{
				// Caps keep the sign, e.g. -0.3 on Y becomes -0.24.
				int xSign = (delta.x > 0) ? 1 : -1;
				delta.x = xSign * mMoveMaxSepeedX;
			}

			if (Mathf.Abs(delta.y) > mMoveMaxSepeedY)
			{
				int ySign = (delta.y > 0) ? 1 : -1;
				delta.y = ySign * mMoveMaxSepeedY;
			}
			locaPos.x = locaPos.x + delta.x;
			locaPos.y = locaPos.y + delta.y;
			transform.position = locaPos;

			// Guards the division; with zero frame time Velocity keeps its old value.
			if (mFrameTime > 0)
			{
				Velocity = delta / mFrameTime;
			}
			// The one-way platform bypass lasts a single Move.
			IgnoreOneWayPlatforms = false;
		}

		/// <summary>
		/// Shifts the collider offset by the horizontal move, converted to local units, and backs
		/// it off in 0.01 steps until nothing overlaps. The step total gives the pushback.
		/// </summary>
		protected virtual void MoveHorizontal(ref Vector3 delta)
		{
			bool isGoingRight = delta.x > 0;
			ContactFilter2D contactFilter;
			contactFilter = new ContactFilter2D();
			contactFilter.SetLayerMask(_obstacleMask);

			var _raycastCollider2d = mCollider2D;
			var _colliderOriginalOffset = _raycastCollider2d.offset;
			// 偏移方向和	冲撞过来的方向是相同的
			var offset = _raycastCollider2d.offset;
			offset.x = offset.x + (delta.x * mColliderOffsetDir.x) / transform.localScale.x;
			_raycastCollider2d.offset = offset;

			// Only the count of overlaps is used, so the buffer size only limits which colliders
			// are listed.
			Collider2D[] results = new Collider2D[5];

			int colliderCount = _raycastCollider2d.OverlapCollider(contactFilter, results);
			if (colliderCount > 0)
			{
				float xObjectScale = mCollider2D.transform.localScale.x;
				float yObjectScale = transform.localScale.y * xObjectScale;

				// The step opposes the direction of travel. Example at scale 1: a 0.1 move right
				// that sinks 0.035 into a wall clears after 4 steps, giving 0.1 - 0.04 - 0.02 skin
				// = 0.04.
				float xOffest = isGoingRight ? -(0.01f / yObjectScale) * mColliderOffsetDir.x : (0.01f / yObjectScale) * mColliderOffsetDir.x;

				float exBackLocal = 0;
				// 碰撞循环
				while (colliderCount > 0)
				{
					exBackLocal += xOffest;
					offset.x = offset.x + xOffest;
					_raycastCollider2d.offset = offset;
					colliderCount = _raycastCollider2d.OverlapCollider(contactFilter, results);
				}

				// Converts the accumulated local step distance back to world units.
				exBackLocal *= yObjectScale;

				if (isGoingRight)
				{
					//  这个判断是为了 修复角色卡在 精灵的中 不停的抖动 现象
					if (_lastFrameIsRight)
					{
						// Already touching this side last frame: the move is dropped instead of
						// pushed back, which stops repeated in-and-out shaking.
						delta.x = 0;
					}
					else
					{
						delta.x = delta.x + exBackLocal * mColliderOffsetDir.x;
					}
					//  玩家跑动撞在某个但实际的时 会被拉回 如果回拉会出现 一部距离的间隙 
					if (mUnitControl.itemType != ItemType.Player)
					{
						// 不是玩家才有这个操作 用来消除 一部的 间隙
						delta.x = delta.x - _skin;
					}

					_colState2D.Right = true;
				}
				else
				{
					if (_lastFrameIsLeft)
					{
						delta.x = 0;
					}
					else
					{
						delta.x = delta.x + exBackLocal * mColliderOffsetDir.x;
					}
					if (mUnitControl.itemType != ItemType.Player)
					{
						delta.x = delta.x + _skin;
					}

					_colState2D.Left = true;
				}
			}
			// The collider is always restored, so the trial offsets never persist.
			_raycastCollider2d.offset = _colliderOriginalOffset;
		}

		/// <summary>
		/// Resolves vertical motion; one-way platforms block only downward motion, and the object
		/// passes through any platform it already overlaps.
		/// </summary>
		protected virtual void MoveVertical(ref Vector3 delta)
		{
			bool isGoingDown = delta.y < 0;
			ContactFilter2D contactFilter;
			contactFilter = new ContactFilter2D();
			LayerMask finalMask = _obstacleMask;
			if (isGoingDown)
			{
				finalMask = finalMask | _onewayPlatformsMask;
			}
			contactFilter.SetLayerMask(finalMask);
			var _raycastCollider2d = mCollider2D;
			// 垂直方向的时候 由于一段移动过 现在要把偏移改回去
			var _colliderOriginalOffset = _raycastCollider2d.offset;
			Collider2D[] results = new Collider2D[5];
			// 方向向上的话  设置碰撞的偏移位置是相反的
			var offset = _colliderOriginalOffset;
			_raycastCollider2d.offset = offset;
			// Platforms overlapped at the current position are recorded, so a body rising through
			// or standing inside one is not pushed out of it.
			List<int> ignoreList = new List<int>();
			int inCount = _raycastCollider2d.OverlapCollider(contactFilter, results);
			if (inCount > 0)
			{
				for (int i = 0; i < inCount; i++)
				{
					var temp = 1 << results[i].gameObject.layer;
					// A layer counts as one-way only if its bit equals the whole mask value, so
					// this assumes the mask holds exactly one layer.
					if (temp == _onewayPlatformsMask.value)
					{
						// 属于单向物体
						var id = results[i].gameObject.GetInstanceID();
						ignoreList.Add(id);
					}
				}
			}
			offset.y = offset.y + (delta.y * mColliderOffsetDir.y) / transform.localScale.y;
			_raycastCollider2d.offset = offset;
			Collider2D[] output = new Collider2D[5];
			int colliderCount = _raycastCollider2d.OverlapCollider(contactFilter, output);
			if (colliderCount > 0)
			{
				// Hits are trimmed to the real count and then filtered against the recorded
				// platforms, in the same way on every retry below.
				Collider2D[] hits = output.Take(colliderCount).ToArray();
				Collider2D[] blockingHits = hits.Where(c => ignoreList.FindIndex(g => g == c.gameObject.GetInstanceID()) == -1).ToArray();
				colliderCount = blockingHits.Length;
				if (colliderCount > 0)
				{
					int temp = 1 << blockingHits[0].gameObject.layer;
					// If the first remaining hit while rising is a one-way platform, the move is
					// left unchanged.
					if (!isGoingDown && temp == _onewayPlatformsMask.value)
					{
						_raycastCollider2d.offset = _colliderOriginalOffset;
						return;
					}
					// 重新交换最后的 collider
					// 其他情况 状态置为最开始的状态
					float yObjectScale = mCollider2D.transform.localScale.x;
					float xObjectScale = transform.localScale.y * yObjectScale;

					// Stepping is upward when falling and downward when rising, in steps of 0.01
					// divided by the scale product.
					float yOffset = isGoingDown ? (0.01f / xObjectScale) * mColliderOffsetDir.y : -(0.01f / xObjectScale) * mColliderOffsetDir.y;

					float exBackLocal = 0;
					while (colliderCount > 0)
					{
						exBackLocal += yOffset;
						offset.y = offset.y + yOffset;
						_raycastCollider2d.offset = offset;
						var results2 = new Collider2D[5];
						colliderCount = _raycastCollider2d.OverlapCollider(contactFilter, results2);
						Collider2D[] retryHits = results2.Take(colliderCount).ToArray();
						Collider2D[] retryBlockingHits = retryHits.Where(c => ignoreList.FindIndex(g => g == c.gameObject.GetInstanceID()) == -1).ToArray();
						colliderCount = retryBlockingHits.Length;
					}
					exBackLocal *= xObjectScale;
					if (isGoingDown)
					{

						// Landing: if the object was grounded last frame the drop is discarded,
						// otherwise it is pushed back. Either way it becomes grounded and its
						// thrown state ends.
						if (_lastFramIsGround)
						{
							delta.y = 0;
						}
						else
						{
							delta.y = delta.y + exBackLocal * mColliderOffsetDir.y;
						}
						_colState2D.Bottom = true;
						// 物体是被扔出去的
						if (IsBeThrow)
						{
							_colState2D.BeThrow = false;
						}
					}
					else
					{
						delta.y = delta.y + exBackLocal * mColliderOffsetDir.y;
						// 不管如何 就不发送了  网络同步能保证 地图数据的正确  在这里发送的是物体的的运动过程
						// 这个过程是为了 消除物体在发送数据前间隙  产生了位移 y 如果是万分之一  也不要 从发送
						delta.y = delta.y - _skin;
						_colState2D.Top = true;
					}
	
				}
			}
			// Restores the original offset, but snaps a Y within 0.001 of zero to exactly zero.
			if (Mathf.Abs(_colliderOriginalOffset.y) - 0.001f <= 0)
			{
				_colliderOriginalOffset.y = 0;
			}
			_raycastCollider2d.offset = _colliderOriginalOffset;
		}

		/// <summary>
		/// Handles a diagonal move that still overlaps after the per-axis passes, backing off along
		/// the move's own angle instead of one axis.
		/// </summary>
		protected virtual void MoveHAndV(ref Vector3 delta)
		{
			bool isGoingDown = delta.y < 0;
			bool isGoingRight = delta.x > 0;
			ContactFilter2D contactFilter;
			contactFilter = new ContactFilter2D();
			/// 移动越界问题
			// 把这个属性改为 改成 标准碰撞
			LayerMask finalMask = _obstacleMask;

			// 这个物体是在 什么什么东西上的 找到上面的物理命中物体不包含单项平台
			if (isGoingDown)
			{
				// 因为解问题必须 是向上 是排除 单项
				// 当向下时候  百分比偏移检测的时候 应该还是要排除单项
				finalMask = finalMask | _onewayPlatformsMask;
			}
			contactFilter.SetLayerMask(finalMask);
			var _raycastCollider2d = mCollider2D;
			// 垂直方向的时候 由于一段移动过 现在要把偏移改回去
			var _colliderOriginalOffset = _raycastCollider2d.offset;
			Collider2D[] results = new Collider2D[5];
			//  这个偏移 要根据具体的 碰撞角度 进行相应的设置
			// 如果是垂直碰撞 就不用与 x 方向 0 角度的偏移 
			// 可以使用 一个角度 来判断 自己的应该变形的的方向
			// 玩家检测上下方向时 排除 可以角色防吞 设置为false
			// 向上的时候， 排除物体才会碰撞
			List<int> ignoreList = new List<int>();
			// Already-overlapped one-way platforms are only ignored when moving down, since upward
			// checks exclude that layer from the mask.
			if (isGoingDown)
			{
				int inCount = _raycastCollider2d.OverlapCollider(contactFilter, results);
				if (inCount > 0)
				{
					for (int i = 0; i < inCount; i++)
					{
						var temp = 1 << results[i].gameObject.layer;
						if (temp == _onewayPlatformsMask.value)
						{
							// 属于单向物体
							var id = results[i].gameObject.GetInstanceID();
							ignoreList.Add(id);
						}
					}
				}
			}
			var offset = _colliderOriginalOffset;
			offset.x = offset.x + (delta.x * mColliderOffsetDir.x) / transform.localScale.x;
			offset.y = offset.y + (delta.y * mColliderOffsetDir.y) / transform.localScale.y;
			// 方向向上的话  设置碰撞的偏移位置是相反的
			_raycastCollider2d.offset = offset;
			// 等于多少是临界值

			// 看情况没发触发 但是动画 多帧时候就会出现抖动问题
			Vector3 location = new Vector3(delta.x, delta.y, 0);

			Collider2D[] output = new Collider2D[5];
			int colliderCount = _raycastCollider2d.OverlapCollider(contactFilter, output);
			if (colliderCount > 0)
			{
				Collider2D[] hits = output.Take(colliderCount).ToArray();
				Collider2D[] blockingHits = hits.Where(c => ignoreList.FindIndex(g => g == c.gameObject.GetInstanceID()) == -1).ToArray();
				colliderCount = blockingHits.Length;
				if (colliderCount > 0)
				{
					if ((1 << blockingHits[0].gameObject.layer) == (int)_onewayPlatformsMask)
					{
						_raycastCollider2d.offset = _colliderOriginalOffset;
						return;
					}

					// 角色角度
					float angle = Vector3.Angle(delta, Vector3.right);
					// Vector3.Angle gives 0 to 180 degrees; leftward moves are mirrored into 0 to
					// 90, and the step signs come from the direction flags.
					if (angle > 90)
					{
						angle = 180 - angle;
					}
					// At 45 degrees each step is about 0.00707 on both axes, signed against the
					// motion.
					float hudu = angle * Mathf.Deg2Rad;
					float offX = 0.01f * Mathf.Cos(hudu) * mColliderOffsetDir.x;
					float offY = 0.01f * Mathf.Sin(hudu) * mColliderOffsetDir.y;

					// Each step is applied to the offset in local units, but exBackLocal
					// accumulates it unscaled, in world units.
					Vector3 singleOffset = new Vector3(isGoingRight ? -offX : offX, isGoingDown ? offY : -offY, 0);
					// 修正偏移量
					Vector3 exBackLocal = Vector3.zero;
					while (colliderCount > 0)
					{
						exBackLocal += singleOffset;
						offset.x = offset.x + singleOffset.x / transform.localScale.x;
						offset.y = offset.y + singleOffset.y / transform.localScale.y;
						_raycastCollider2d.offset = offset;
						var results2 = new Collider2D[5];
						colliderCount = _raycastCollider2d.OverlapCollider(contactFilter, results2);
						Collider2D[] retryHits = results2.Take(colliderCount).ToArray();
						Collider2D[] retryBlockingHits = retryHits.Where(c => ignoreList.FindIndex(g => g == c.gameObject.GetInstanceID()) == -1).ToArray();
						colliderCount = retryBlockingHits.Length;
					}
					// The vertical pushback is applied before the vertical contact flags are set.
					delta.y = delta.y + exBackLocal.y * mColliderOffsetDir.y;
					if (isGoingDown)
					{
						_colState2D.Bottom = true;
						// 物体是被扔出去的
						if (IsBeThrow)
						{
							_colState2D.BeThrow = false;
						}
					}
					else
					{
						// 不管如何 就不发送了  网络同步能保证 地图数据的正确  在这里发送的是物体的的运动过程
						// 这个过程是为了 消除物体在发送数据前间隙  产生了位移 y 如果是万分之一  也不要 从发送
						delta.y = delta.y - _skin;

						_colState2D.Top = true;

						// A player that hits something overhead while not thrown loses its upward
						// speed, so it starts falling next frame.
						if (mUnitControl.itemType == ItemType.Player)
						{
							if (!IsBeThrow)
							{
								// 播放临界 y 轴下落的
								fallSpeed.y = 0;
							}
						}
					}
					// The horizontal pushback is applied the same way, with the skin gap added
					// only for non-player items.
					delta.x = delta.x + exBackLocal.x * mColliderOffsetDir.x;
					if (isGoingRight)
					{
						// 玩家机器人 还是自动运行
						// 玩家的 移动逻辑不再 UnitMoveCommon 去更改
						if (mUnitControl.itemType != ItemType.Player)
						{
							delta.x = delta.x - _skin;
						}
						_colState2D.Right = true;
					}
					else
					{
						if (mUnitControl.itemType != ItemType.Player)
						{
							delta.x = delta.x + _skin;
						}
						_colState2D.Left = true;
					}
				}

			}
			_raycastCollider2d.offset = _colliderOriginalOffset;
		}

		/// <summary>
		/// Whatever the new catch state, the stored velocity is cleared, so the object starts from
		/// rest.
		/// </summary>
		public override void SetCatchChange(bool beCatch)
		{
			// 只下落不 进行碰撞
			base.SetCatchChange(beCatch);
			fallSpeed = Vector2.zero;
		}

		/// <summary>
		/// A stuck object gets no throw speed; otherwise it leaves with the fixed drop speeds. In
		/// both cases the next host update broadcasts.
		/// </summary>
		public override void BeThrow(bool right)
		{
			// 物体的状态  起到作用
			/// 被扔出去  ...
			base.BeThrow(right);
			mNeedSync = true;
			if (IsStuck)
			{
				fallSpeed = Vector2.zero;
			}
			else
			{
				SetInternalFallSpeed(right);
			}
		}

		public override void setMagicState(bool magic, Vector2 speed)
		{
			base.setMagicState(magic, speed);
		}

		public override void setCatchStateWithNoCatch(bool beCatch)
		{
			base.setCatchStateWithNoCatch(beCatch);
			mFrogState = beCatch;
		}

		/// <summary>
		/// Example: right = false with the default values gives (-5, 5).
		/// </summary>
		public virtual void SetInternalFallSpeed(bool right)
		{
			fallSpeed.x = DropHorizontalSpeed * (right ? 1 : -1);
			fallSpeed.y = DropVerticalSpeed;
		}

		public override void SetPosition(Vector3 pos)
		{
			base.SetPosition(pos);
			mNeedSync = true;
		}

		/// <summary>
		/// The blast speed replaces the velocity outright; on the ground, the first rebound skips
		/// its AttenuateY loss.
		/// </summary>
		public override void SetBoomEffectSpeed(Vector2 speed)
		{
			mNeedSync = true;
			fallSpeed = speed;
			if (IsGround)
			{
				mCancelAttenuateVertical = true;
			}
		}

		public Vector2 getFallSpeed()
		{
			return fallSpeed;
		}

		/// <summary>
		/// Turns floor friction off, or restores it to mRemberAttenuateX.
		/// </summary>
		public void CanelAttenuateX(bool isCanel)
		{
			if (isCanel)
			{
				AttenuateX = 0;
			}
			else
			{
				AttenuateX = mRemberAttenuateX;
			}
		}

		public bool IsDetentStuck()
		{
			return DetentStuck();
		}

		/// <summary>
		/// When enabled, moves the object so its near edge sits |RayNum| from RayPos on the side
		/// given by RayNum's sign, keeping Y.
		/// </summary>
		protected virtual void ChangePos()
		{
			if(!mIsRayRun)
			{
				return;
			}
			// Half the collider's world width, so the near edge, not the centre, lands at the
			// target.
			float halfWith = 0;
			var bounds = getCollider2D().bounds;
			halfWith = bounds.size.x / 2;
			float posLocal = Mathf.Abs(RayNum);
			float baseX = RayPos.position.x;
			Vector3 pos = transform.position;
			// Example: RayPos.x 2, RayNum -1.5 and width 0.8 give 2 - (1.5 + 0.4 - 0.01) = 0.11;
			// RayNum 0 counts as the left side.
			transform.position = new Vector3(baseX + (RayNum > 0 ? 1 : -1) * (posLocal + halfWith - 0.01f), pos.y, pos.z);
			// If the new spot is stuck, the earlier position is put back.
			if(IsDetentStuck())
			{
				transform.position = pos;
			}
		}
	}
}
