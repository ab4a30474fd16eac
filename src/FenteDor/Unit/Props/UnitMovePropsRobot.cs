/*
 * Moves the robot on the host and mirrors it on the other clients. updateMove runs only on the
 * host. Unless the robot is being carried, it builds a velocity either from controller input
 * (walking, single and double jumps, drop-through) or, with no controller, from the stored
 * fallSpeed. It scales that velocity by a capped frame time, quantizes it and lets Move and
 * MoveVertical resolve collisions, then broadcasts position, speeds, facing and contact flags.
 * setSyncData applies such an event on a client and forwards it to the robot's catch component.
 * Move clears and rebuilds the collision state each frame, and the speed code that runs before it
 * branches on the previous frame's result.
 */
using FenteDor.Unit.Character;
using UnityEngine;
using System;
using System.Collections.Generic;
using FenteDor.Net;
using System.Linq;

namespace FenteDor.Unit.Props
{
    public class UnitMovePropsRobot : UnitMoveCommon
    {
        /// <summary>
        /// Upward speed in units per second given by a single jump; it is written into fallSpeed.y
        /// and later multiplied by the frame time.
        /// </summary>
        [SerializeField]
        [Tooltip("单跳的 y轴 速度")]
        float singleJump_speed = 10f;
        [SerializeField]
        [Tooltip("双跳的 y轴 速度")]
        float doubleJump_speed = 8f;

        // 落地标记
        private bool isDoubleJumpLock = false;
        /// <summary>
        /// Jump locks, set when the single or double jump is used. They are cleared on the ground,
        /// while stuck, and on a catch change, which allows at most two jumps before landing.
        /// </summary>
        private bool isSingleJumpLock = false;
        // 是否撞墙码
        private bool isStuckJump = false;
        // 是否下跳
        private bool isDownJump = false;
        //水平输入
        private int inputX = 0;

        /// <summary>
        /// One-shot request latched by Jump and consumed by the next moveWithController;
        /// isInputDown records whether down was held for that press.
        /// </summary>
        private bool isInputJump = false;
        private bool isInputDown = false;

        /// <summary>
        /// Target x for automatic walking when there is no horizontal input; 0 disables it, and
        /// reaching the target while facing right resets it to 0.
        /// </summary>
        private float mTargetX = 0;
        /// <summary>
        /// Facing used for target walking and passed to the catch component as the throw direction;
        /// it is updated from input and from the received Dir.
        /// </summary>
        bool isRight = true;
        private PropsRobot mRobot;

        /// <summary>
        /// Fixed upward delta that Move applies in place of a speed-based step once a stuck robot
        /// has pressed jump.
        /// </summary>
        [SerializeField]
        [Tooltip("被卡墙 人物跳跃的像素点 (0.1f == 10像素点)")]
        float StuckJumpStep = 0.1f;

        //------------- 方法区 --------------
        protected override void Awake()
        {
            base.Awake();
            mRobot = GetComponent<PropsRobot>();
        }

        #region 同步数据区
        public override void updateMove()
        {
            // Only the host simulates; other clients receive the result through setSyncData.
            if (!Singleton<CustomSteamClient>.Instance.isHost()) return;
            SyncEvent curSyncData = new SyncEvent();
            curSyncData.Param = 0;
            if (!IsBeCatch)
            {
                // The frame time is capped at 0.066 s, so a 0.1 s frame is simulated as 0.066 s,
                // which bounds the step size passed to collision.
                mFrameTime = Time.deltaTime;
                if (mFrameTime - 0.066f > 0.0f) { mFrameTime = 0.066f; };
                Vector3 deltaSpeed = Vector3.zero;
                // Only a controlled robot reads input and runs the pick logic; an uncontrolled one
                // keeps moving from its stored fallSpeed.
                if (mRobot.hasController())
                {
                    moveWithController(ref deltaSpeed, ref curSyncData);
                    mRobot.mRobotCatch.checkPickUp(ref curSyncData, IsBeThrow);
                }
                else
                {
                    moveWithOutController(ref deltaSpeed);
                }
                // The unscaled velocity is kept in fallSpeed, including x, so
                // moveWithOutController and the broadcast continue from it next frame.
                fallSpeed = deltaSpeed;
                deltaSpeed *= mFrameTime;
                // Each axis is scaled by Scale1000, truncated to an integer and scaled back by
                // Scale0001 before the collision tests.
                int deltaSpeedXInt = (int)(deltaSpeed.x * GlobalConst.Scale1000);
                deltaSpeed.x = deltaSpeedXInt * GlobalConst.Scale0001;
                int deltaSpeedYInt = (int)(deltaSpeed.y * GlobalConst.Scale1000);
                deltaSpeed.y = deltaSpeedYInt * GlobalConst.Scale0001;
                Move(ref deltaSpeed);
            }

            ChangePos();
            // Positions and speeds travel as integers scaled by Scale100; setSyncData converts
            // them back with Scale001.
            curSyncData.Uid = UInt64.Parse(Utility.getSessionID(mUnitControl.identify));

            curSyncData.Pos = new Position2();
            curSyncData.Pos.X = (int)(this.transform.position.x * GlobalConst.Scale100);
            curSyncData.Pos.Y = (int)(this.transform.position.y * GlobalConst.Scale100);
            curSyncData.FallSpeed = new Position2();
            curSyncData.FallSpeed.X = (int)(fallSpeed.x * GlobalConst.Scale100);
            curSyncData.FallSpeed.Y = (int)(fallSpeed.y * GlobalConst.Scale100);
            curSyncData.Velocity = new Position2();
            curSyncData.Velocity.X = (int)(Velocity.x * GlobalConst.Scale100);
            curSyncData.Velocity.Y = (int)(Velocity.y * GlobalConst.Scale100);
            // Dir is the raw horizontal input, which receivers use for facing and for the throw
            // direction.
            curSyncData.Dir = inputX;
            // Contact state is added to Param as bit flags alongside any jump and pick flags set
            // earlier this frame.
            if (_colState2D.Bottom)
            {
                curSyncData.Param |= (int)EnumSyncEvent.Bottom;
            }
            if (_colState2D.BeCatch)
            {
                curSyncData.Param |= (int)EnumSyncEvent.BeCatch;
            }
            if (_colState2D.BeThrow)
            {
                curSyncData.Param |= (int)EnumSyncEvent.BeThrow;
            }
            if (_colState2D.Stuck)
            {
                curSyncData.Param |= (int)EnumSyncEvent.Stuck;
            }

            Singleton<CustomSteamClient>.Instance.broadcastPlayerSyncData(curSyncData);
        }
        /// <summary>
        /// 处理同步数据
        /// </summary>
        /// <param name="data"></param>
        public void setSyncData(SyncEvent data)
        {
            // Events recorded in a different game state are dropped.
            if (data.GameState != (int)Singleton<CustomSteamClient>.Instance.gameState) { return; }
            // Only Bottom and Stuck are copied from Param; BeCatch and BeThrow keep this client's
            // own values.
            _colState2D.Bottom = (data.Param & (int)EnumSyncEvent.Bottom) != 0;
            _colState2D.Stuck = (data.Param & (int)EnumSyncEvent.Stuck) != 0;

            fallSpeed.x = data.FallSpeed.X * GlobalConst.Scale001;
            fallSpeed.y = data.FallSpeed.Y * GlobalConst.Scale001;
            Velocity.x = data.Velocity.X * GlobalConst.Scale001;
            Velocity.y = data.Velocity.Y * GlobalConst.Scale001;

            mRobot.mCharRenderState.SetFaceDirector(data.Dir);

            // 单跳或双跳音效
            if (mRobot.hasController())
            {
                // Jump sounds from the SnglJump/DbleJump flags play only for the robot's
                // controller on this machine.
                if (Utility.isLocalPlayer(mRobot.ControllerID))
                {
                    if ((data.Param & (int)EnumSyncEvent.SnglJump) != 0)
                    {
                        mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                    }
                    if ((data.Param & (int)EnumSyncEvent.DbleJump) != 0)
                    {
                        mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                    }
                }

            }
            // The received position is skipped while this client's state marks the robot as
            // caught.
            if (!_colState2D.BeCatch)
            {
                this.transform.position = new Vector3(data.Pos.X * GlobalConst.Scale001,
                data.Pos.Y * GlobalConst.Scale001,
                                this.transform.position.z);
            }
            // A Dir of 0 keeps the previous facing; only a nonzero value changes isRight before it
            // is passed on as the throw direction.
            if (data.Dir != 0)
                if (data.Dir > 0)
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
            mRobot.mRobotCatch.handleSyncData(data, isRight);
            EventCenter.Broadcast<int, float>(EGameEvent.Character_AnimValueHorizontal, this.gameObject.GetInstanceID(), Velocity.x);
            EventCenter.Broadcast<int, float>(EGameEvent.Character_AnimValueVertical, this.gameObject.GetInstanceID(), Velocity.y);
        }
        #endregion


        #region 碰撞处理区


        /// <summary>
        /// 处理位移-碰撞
        /// </summary>
        /// <param name="delta"></param>
        public override void Move(ref Vector3 delta)
        {

            // Last frame's contacts are saved before Reset clears them; the landing check below
            // and MoveVertical depend on _lastFramIsGround.
            _lastFramIsGround = this.IsGround;
            _lastFrameIsLeft = _colState2D.Left;
            _lastFrameIsRight = _colState2D.Right;
            // 重置
            _colState2D.Reset();
            // 位移速度置为0 起跳速度为0
            if (_colState2D.Stuck)
            {
                // While stuck, no normal movement happens. The stored speed is zeroed and
                // DetentStuckWithoutMove tests again whether the robot is still stuck. A pending
                // stuck jump lifts it by StuckJumpStep.
                fallSpeed = Vector3.zero;
                delta.y = 0;
                _colState2D.Stuck = DetentStuckWithoutMove();
                if (isStuckJump)
                {
                    delta.y = StuckJumpStep;
                }

            }
            else
            {
                // The axes are resolved one after the other and then together for diagonal steps;
                // an axis under 0.001 skips its collision query.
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
                // A zero vertical step from a robot that was grounded last frame still counts as
                // grounded, so standing still keeps Bottom set without a floor probe.
                if (delta.y == 0.00f && _lastFramIsGround)
                {
                    _colState2D.Bottom = true;
                }
            }





            delta.z = 0;
            Vector3 pos = transform.position;
            pos.x += delta.x;
            pos.y += delta.y;
            // Position is kept inside fixed bounds. A y at or below -5 keeps the old y. An x at or
            // below -9.44 snaps to -9.42, and an x at or above 9.43 snaps to 9.41.
            if (pos.y <= -5f)
            {
                pos.y = transform.position.y;
            }
            if (pos.x + 9.44f <= 0)
            {
                pos.x = -9.42f;
            }
            if (pos.x - 9.43f >= 0)
            {
                pos.x = 9.41f;
            }
            transform.position = pos;

            // Velocity is the step actually applied per second, so collision-shortened moves show
            // in the animation values; the guard avoids dividing by zero.
            if (mFrameTime > 0)
            {
                Velocity = delta / mFrameTime;
            }
            // Reset on every Move, so a true value lasts for a single Move call only.
            IgnoreOneWayPlatforms = false;
            EventCenter.Broadcast<int, float>(EGameEvent.Character_AnimValueHorizontal, this.gameObject.GetInstanceID(), Velocity.x);
            EventCenter.Broadcast<int, float>(EGameEvent.Character_AnimValueVertical, this.gameObject.GetInstanceID(), Velocity.y);
        }

        // 向上向下时
        protected override void MoveVertical(ref Vector3 delta)
        {

            // upDir is true for a negative delta.y; only then are one-way platforms added to the
            // mask, so they block downward steps only.
            bool upDir = delta.y < 0;

            var filter = new ContactFilter2D();

            LayerMask layerMask = this._obstacleMask;
            if (upDir)
            {
                layerMask |= this._onewayPlatformsMask;
            }
            filter.SetLayerMask(layerMask);

            Collider2D _collider = mCollider2D;

            // The collider offset is shifted to probe the target spot, and every exit path
            // restores oldOffset.
            Vector3 oldOffset = _collider.offset;

            Collider2D[] buff = new Collider2D[5];
            Vector2 off2 = oldOffset;

            _collider.offset = off2;

            // One-way platforms already overlapping before the move are ignored for this step. A
            // collider counts as one only when its layer bit equals the whole mask value.
            List<int> ignoreList = new List<int>();
            int count = _collider.OverlapCollider(filter, buff);

            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    int layer = 1 << buff[i].gameObject.layer;
                    if (layer == this._onewayPlatformsMask.value)
                    {
                        int id = buff[i].gameObject.GetInstanceID();
                        ignoreList.Add(id);
                    }
                }
            }
            Vector2 off = off2;

            // delta is in world units while the offset is local to the collider, so it is divided
            // by val; e.g. with val 2, a step of -0.2 moves the offset by -0.1 times
            // mColliderOffsetDir.y.
            float val = _collider.transform.localScale.x * this.transform.localScale.y;
            float targetY = delta.y / val;
            off.y += targetY * mColliderOffsetDir.y;
            _collider.offset = off;
            Collider2D[] buff2 = new Collider2D[5];
            count = _collider.OverlapCollider(filter, buff2);
            if (count > 0)
            {

                Collider2D[] temp2 = buff2.Take(count).ToArray();

                Collider2D[] list2 = temp2.Where(c => ignoreList.FindIndex(g => g == c.gameObject.GetInstanceID()) == -1).ToArray();

                count = list2.Length;
                if (count > 0)
                {
                    GameObject obj = list2[0].gameObject;
                    int layer = 1 << obj.layer;

                    // Drop-through: when a down jump is armed, the hit is a one-way platform and
                    // the robot was grounded last frame, the step is recomputed from fallSpeed and
                    // quantized as in updateMove, ignoring the platform.
                    if (isDownJump && layer == this._onewayPlatformsMask.value && _lastFramIsGround)
                    {
                        // 下跳
                        delta.y = fallSpeed.y * mFrameTime;
                        int deltaSpeedInt = (int)(delta.y * GlobalConst.Scale1000);
                        delta.y = deltaSpeedInt * GlobalConst.Scale0001;
                        _collider.offset = oldOffset;
                        return;
                    }
                    else if (!upDir && layer == this._onewayPlatformsMask.value)
                    {
                        _collider.offset = oldOffset;
                        return;
                    }

                    // The probe then backs out in steps of 0.01 world units, converted by val,
                    // until no non-ignored collider overlaps; spaceOffset sums the retreat.
                    float checkDistance = 0.01f / val; // 每次检测距离
                    float space = !upDir ? -checkDistance * mColliderOffsetDir.y : checkDistance * mColliderOffsetDir.y;
                    float spaceOffset = 0;

                    while (count > 0)
                    {
                        spaceOffset += space;
                        off.y += space;
                        _collider.offset = off;

                        Collider2D[] buff3 = new Collider2D[5];
                        count = _collider.OverlapCollider(filter, buff3);
                        Collider2D[] temp3 = buff3.Take(count).ToArray();
                        Collider2D[] list3 = temp3.Where(c => ignoreList.FindIndex(g => g == c.gameObject.GetInstanceID()) == -1).ToArray();
                        count = list3.Length;
                    }
                    // Converted back to world units and added to delta, so the robot stops flush
                    // against the surface.
                    spaceOffset *= val;
                    // Landing: a robot grounded last frame does not move down at all; otherwise
                    // the step is shortened. Either way Bottom is set and a thrown unit's BeThrow
                    // flag ends.
                    if (upDir)
                    {
                        if (_lastFramIsGround)
                        {
                            delta.y = 0;
                        }
                        else
                        {
                            delta.y += spaceOffset * mColliderOffsetDir.y;
                        }
                        // 触底
                        _colState2D.Bottom = true;
                        if (IsBeThrow)
                        {
                            _colState2D.BeThrow = false;
                        }
                    }
                    else
                    {
                        // Head hit: the step is shortened by the retreat plus _skin, and upward
                        // speed is zeroed unless the robot is flying from a throw.
                        delta.y += spaceOffset * mColliderOffsetDir.y;
                        delta.y -= _skin;
                        _colState2D.Top = true;

                        if (!IsBeThrow)
                        {
                            fallSpeed.y = 0;
                        }

                    }
                }

            }

            _collider.offset = oldOffset;
        }
        #endregion





        // 获取角色控制器水平输入
        public override void SetInputPlayerHorizontalSpeed(int x)
        {
            // Zero input keeps the last facing.
            inputX = x;
            if (inputX > 0)
            {
                isRight = true;
            }
            else if (inputX < 0)
            {
                isRight = false;
            }
        }

        public override void SetCatchChange(bool beCatch)
        {
            // Being caught or released clears both jump locks, so two jumps are available again
            // afterwards.
            base.SetCatchChange(beCatch);
            isSingleJumpLock = false;
            isDoubleJumpLock = false;
        }
        /// <summary>
        /// 跳跃状态检查
        /// </summary>
        /// <param name="inputDown">下方向键按住</param>
        public override void Jump(bool inputDown)
        {
            // Only latches the request; the next moveWithController acts on it and clears it, so
            // several calls in one frame count as one jump.
            isInputDown = inputDown;
            isInputJump = true;
        }


        #region 计算速度曲线区
        // 获取输入
        private void moveWithController(ref Vector3 delta, ref SyncEvent data)
        {
            // Input speed takes priority; otherwise the robot walks toward mTargetX. Example: at x
            // 1.0 facing right with target 1.2, horizontalSpeed 5 and frame 0.066, 1.0 + 0.33 ≥
            // 1.2, so delta.x is 0.2 / 0.066 ≈ 3.03 and the target is cleared.
            if (inputX != 0)
            {
                delta.x = inputX * horizontalSpeed;
            }
            else if (mTargetX != 0)
            {
                float distTargetX = this.transform.position.x;

                if (isRight)
                {
                    if (distTargetX < mTargetX)
                    {
                        if (distTargetX + horizontalSpeed * mFrameTime >= mTargetX)
                        {
                            delta.x = (mTargetX - distTargetX) / mFrameTime;
                            mTargetX = 0;
                        }
                        else
                        {
                            delta.x = horizontalSpeed;

                        }
                    }
                    else
                    {
                        // Already at or past the target on the facing side: the speed points back
                        // so that the target is reached in one frame.
                        delta.x = (mTargetX - distTargetX) / mFrameTime;
                    }


                }
                else
                {
                    if (distTargetX > mTargetX)
                    {
                        if (distTargetX - horizontalSpeed * mFrameTime <= mTargetX)
                        {
                            delta.x = (mTargetX - distTargetX) / mFrameTime;

                        }
                        else
                        {
                            delta.x = -horizontalSpeed;
                        }
                    }
                    else
                    {
                        delta.x = (mTargetX - distTargetX) / mFrameTime;
                    }
                }
            }

            // The vertical speed is rebuilt from fallSpeed in each branch below.
            delta.y = 0;
            if (IsStuck)
            {
                // Stuck: all speed is zeroed and the locks are reset; a jump press only arms
                // isStuckJump, which Move turns into a StuckJumpStep lift.
                fallSpeed = Vector3.zero;
                delta = fallSpeed;
                isSingleJumpLock = false;
                isDoubleJumpLock = false;
                isStuckJump = false;
                if (isInputJump)
                {
                    isInputJump = false;
                    if (IsStuck)
                    {
                        isStuckJump = true;
                    }
                }

            }
            // 地面
            else if (IsGround)
            {
                // 当其y 轴方向速度小于0  且不是头部撞墙  那么 是从平台下跳下
                if (fallSpeed.y < 0)
                {
                    // Downward speed is cleared on landing and one frame of gravity is added back.
                    // With no jump and no horizontal move, delta.y then becomes 0, while a walking
                    // robot keeps a small downward probe.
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


                bool bl = false;
                if (isInputJump)
                {
                    bl = true;

                    isInputJump = false;
                    if (IsStuck)
                    {
                        isStuckJump = true;
                    }
                    else
                    {
                        // Down plus jump on the ground only arms the drop-through that
                        // MoveVertical carries out on a one-way platform.
                        if (isInputDown)
                        {
                            isDownJump = true;
                        }
                        else
                        {
                            // A ground jump uses the single-jump speed and lock, which leaves the
                            // double jump for the air.
                            fallSpeed.y = singleJump_speed;
                            delta.y = fallSpeed.y;
                            isSingleJumpLock = true;
                            data.Param |= (int)EnumSyncEvent.SnglJump;
                            if (Utility.isLocalPlayer(mRobot.ControllerID))
                            {

                                mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                            }
                        }

                    }
                }
                if (!bl && delta.x == 0)
                {
                    delta.y = 0;
                }
            }
            else if (IsTop)
            {
                // After a head hit the vertical speed is reversed and clamped to maxFallSpeed.
                fallSpeed.y *= -1;
                delta.y = fallSpeed.y;
                delta.y = Mathf.Clamp(delta.y, -maxFallSpeed, maxFallSpeed);
            }
            else
            {

                // In the air, gravity is applied first. A jump press then replaces the speed with
                // the single jump if it is still unused (e.g. after walking off a ledge), and
                // otherwise with the double jump.
                fallSpeed.y -= grivity * mFrameTime;
                delta.y = fallSpeed.y;
                delta.y = Mathf.Clamp(delta.y, -maxFallSpeed, maxFallSpeed);
                if (isInputJump)
                {
                    isInputJump = false;
                    if (!isSingleJumpLock)
                    {
                        fallSpeed.y = singleJump_speed;
                        delta.y = fallSpeed.y;
                        isSingleJumpLock = true;
                        data.Param |= (int)EnumSyncEvent.SnglJump;
                        if (Utility.isLocalPlayer(mRobot.ControllerID))
                        {
                            mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                        }
                    }
                    else if (!isDoubleJumpLock)
                    {
                        fallSpeed.y = doubleJump_speed;
                        delta.y = fallSpeed.y;
                        isDoubleJumpLock = true;
                        data.Param |= (int)EnumSyncEvent.DbleJump;
                        if (Utility.isLocalPlayer(mRobot.ControllerID))
                        {
                            mUnitControl.playAudio(PlayerAudioType.Snd_jump);
                        }
                        EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeDoubleJump, this.gameObject.GetInstanceID());
                    }

                }
            }
        }

        /// <summary>
        /// Uncontrolled motion continues from the stored fallSpeed on both axes. A horizontal
        /// collision reverses x, and because updateMove stores delta back into fallSpeed, that
        /// bounce carries into later frames.
        /// </summary>
        private void moveWithOutController(ref Vector3 delta)
        {
            delta.y = fallSpeed.y;
            delta.x = fallSpeed.x;
            if (IsColliderHorizontal)
            {
                delta.x *= -1;
            }
            if (IsStuck)
            {
                fallSpeed = Vector3.zero;
                delta = fallSpeed;
            }
            else if (IsGround)
            {
                // 斜上45度/斜下45度修正（解决X回弹 → 上浮）
                if (fallSpeed.y <= 0)
                {
                    // On the ground with no upward speed the robot stops completely; an upward
                    // speed still decays under gravity and is cleared when there is no x movement.
                    delta.x = 0;
                    delta.y = 0;
                }
                else
                {
                    fallSpeed.y -= grivity * mFrameTime;
                    delta.y = fallSpeed.y;
                    delta.y = Mathf.Clamp(delta.y, -maxFallSpeed, maxFallSpeed);
                    if (delta.x == 0)
                    {
                        delta.y = 0;
                    }
                }
            }
            else if (IsTop)
            {

                // A head hit reverses the vertical speed, as in the controlled case.
                fallSpeed.y *= -1;
                delta.y = fallSpeed.y;
                delta.y = Mathf.Clamp(delta.y, -maxFallSpeed, maxFallSpeed);
            }
            else
            {
                // Free fall: gravity is applied each frame and the step is clamped to
                // ±maxFallSpeed.
                fallSpeed.y -= grivity * mFrameTime;
                delta.y = fallSpeed.y;
                delta.y = Mathf.Clamp(delta.y, -maxFallSpeed, maxFallSpeed);
            }
        }
        #endregion
    }
}
