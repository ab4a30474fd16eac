/*
 * Holds a unit's collision state, gravity value and collider references, and offers virtual hooks
 * (sync, move, jump, input, effect speed) that subclasses fill in. Catching, releasing, throwing,
 * repositioning and resizing all call DetentStuck. DetentStuck tries to push the unit out of what
 * its collider overlaps and stores whether it still overlaps in the UnitColliderState2D handed
 * over by InitColliderState. DetentStuck works by casting horizontal rays from seven heights
 * against the _blockEmptyMask layer and layer 26. DetentStuckScale runs after a size change: it
 * first snaps the unit onto "Ground", under an "Obstacle" ceiling or away from one side wall, then
 * runs DetentStuck. Resizing adds to the local scale, reports the x delta over the network, then
 * calls DetentStuckScale.
 */
using UnityEngine;
using FenteDor.Unit.Props;
using FenteDor.Net;

namespace FenteDor.Unit
{
    /// <summary>
    /// 玩家主角移动 在　Update中使用
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D), typeof(UnitControl))]
    public class UnitMoveBase : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("整砖墙的碰撞层")]
        protected LayerMask _obstacleMask = 1 << GameDefine.layer_obstacle;
        [SerializeField]
        [Tooltip("半砖墙的碰撞层")]
        protected LayerMask _onewayPlatformsMask = 1 << GameDefine.layer_oneWay;
        [SerializeField]
        [Tooltip("空气墙碰撞层")]
        protected LayerMask _blockEmptyMask = 1 << GameDefine.layer_blockEmpty;
        [SerializeField]
        [Tooltip("宿主死亡是否扔出去")]
        protected bool mBeThrowWhenPlayerDie = false;
        /// <summary>
        /// The sign sets the direction: changeGravityDir stores a negative value when gravity is
        /// turned upward.
        /// </summary>
        [SerializeField]
        [Tooltip("重力的速度 m/s (一帧移动40个像素 0.4*60)")]
        protected float grivity = 24;
        protected bool mCancelAttenuateVertical = false;

        protected Rigidbody2D _rigidBody2D;
        protected UnitColliderState2D _colState2D;
        protected Collider2D mCollider2D;

        public bool IgnoreOneWayPlatforms = false;

        protected bool _lastFramIsGround = false;
        protected bool _lastFrameIsLeft = false;
        protected bool _lastFrameIsRight = false;

        /// <summary> 速度 </summary>
        public Vector3 Velocity;

        protected SpriteRenderer mSpriteRender;

        protected float mFrameTime = 0f;

        protected UnitControl mUnitControl;

        protected Transform mCollidersParent;

        /// <summary>
        /// Multiplies the collider offset on each axis when the collider's world centre is worked
        /// out; for example -1 on x mirrors the offset to the other side of the transform.
        /// </summary>
        protected Vector2 mColliderOffsetDir = Vector2.one;

        /// <summary>
        /// Width growth queued by piexl, in world units, which is spent whole once it reaches 0.01.
        /// </summary>
        protected float mTotalPiexl = 0f;

        /// <summary> 是否可以翻转重力 </summary>
        public bool CanRevertVertical { get; set; }
        /// <summary>
        /// Every collision query reads _colState2D, so InitColliderState must have run before these
        /// properties or any catch, throw, position or resize method is used.
        /// </summary>
        public bool IsGround
        {
            get {
                return _colState2D.Bottom;
            }
        }
        public bool IsTop
        {
            get {
                return _colState2D.Top;
            }
        }
        public bool IsStuck
        {
            get {
                return _colState2D.Stuck;
            }
        }
        public bool IsBeCatch
        {
            get {
                return _colState2D.BeCatch;
            }
        }
        public bool IsBeThrow
        {
            get {
			    return _colState2D.BeThrow;
            }
        }
        public bool IsMagicState
        {
            get {
                return _colState2D.IsMagic;
            }
        }
        public bool IsColliderHorizontal
        {
            get {
                return _colState2D.Left || _colState2D.Right;
            }
        }
        public bool IsColliderRight
        {
            get {
                return _colState2D.Right;
            }
        }
        public bool IsColliderLeft
        {
            get {
                return _colState2D.Left;
            }
        }
        
        protected virtual void Awake()
        {
            // Awake needs a child named "Colliders" whose child "H" carries a Collider2D; if
            // "Colliders/H" is missing, Find returns null and the GetComponent call on it throws.
            mSpriteRender = GetComponentInChildren<SpriteRenderer>();
            mCollidersParent = transform.Find("Colliders");
            mCollider2D = (transform.Find("Colliders/H")).GetComponent<Collider2D>();
            _rigidBody2D = transform.GetComponent<Rigidbody2D>();
            mUnitControl = GetComponent<UnitControl>();
            CanRevertVertical = true;
        }

        /// <summary> 同步各种属性 </summary>
        public virtual void syncData(PropsSyncEvent data)
        {
           
        }

        /// <summary> 更新移动 </summary>
        public virtual void updateMove()
        {
            
        }
        /// <summary>
        /// Clears both the ordinary and special collision flags before recording the catch. Only on
        /// release does DetentStuck run, so a unit dropped inside a wall is pushed out and Stuck
        /// records whether it is still inside one.
        /// </summary>
        public virtual void SetCatchChange(bool beCatch)
        {
            _colState2D.Reset();
            _colState2D.ResetSpecial();
            _colState2D.BeCatch = beCatch;
            if (!beCatch)
            {
                _colState2D.Stuck = DetentStuck();
            }
        }

        /// <summary> 必须发出包 </summary>
        public virtual void setCatchStateWithNoCatch(bool beCatch)
        {
            // Same reset as SetCatchChange, but the flag goes through setCatch and no stuck check
            // or push-out runs here.
            _colState2D.Reset();
            _colState2D.ResetSpecial();
            _colState2D.setCatch(beCatch);
        }

        /// <summary> 被扔出去 </summary>
        public virtual void BeThrow(bool right = false)
        {
            // The throw flag is set first, then the unit is pushed out of walls and Stuck records
            // the result.
            _colState2D.BeThrow = true;
            _colState2D.Stuck = DetentStuck();
        }

        /// <summary>
        /// Adds the deltas to the current scale instead of multiplying it, so scale(0.1f, 0.1f) on
        /// (1, 1) gives (1.1, 1.1).
        /// </summary>
        public virtual void scale(float x, float y)
        {
            Vector2 curScale = transform.localScale;
            curScale.x += x;
            curScale.y += y;
            transform.localScale = curScale;

            // Only the x delta is sent, together with the unit's identify and whether it is a
            // player, before the position is re-seated for the new size.
            CustomSteamClient.Instance.scaleChange(mUnitControl.identify, x, mUnitControl.itemType == ItemType.Player);
            DetentStuckScale();
        }
        public virtual void piexl(float x)
        {
            // Growth below 0.01 is only stored and waits for later calls.
            mTotalPiexl += x;
            if (mTotalPiexl - 0.01f < 0)
            {
                return;
            }
            float width = 0;
            width = mCollider2D.bounds.size.x;
            float oldScale = transform.localScale.x;
            // Widening the collider by the queued amount needs the scale to grow by the same
            // ratio. For example, width 1, queued 0.02 and scale 1 give newScale 1.02, so 0.02 is
            // added on both axes.
            float newScale = (width + mTotalPiexl) / width * oldScale;
            float growth = newScale - oldScale;
            scale(growth, growth);
            // The whole queue has been applied, so it is emptied.
            mTotalPiexl = 0;
        }

        /// <summary> 设置坐标  </summary>
        public virtual void SetPosition(Vector3 pos)
        {
            // The transform is moved directly, so overlap is checked and resolved straight after.
            transform.position = pos;
            _colState2D.Stuck = DetentStuck();
        }

        /// <summary> 设置是否是魔法状态 (时间魔法)</summary>
        public virtual void setMagicState(bool magic, Vector2 speed)
        {
            _colState2D.IsMagic = magic;
            // The speed is forwarded to SetBoomEffectSpeed, which is empty in this class.
            SetBoomEffectSpeed(speed);
        }

        /// <summary> 设置宿主死亡状态 </summary>
        public virtual void holderDie(bool right)
        {
            // The unit is thrown on its holder's death only when the inspector flag is set.
            if (mBeThrowWhenPlayerDie)
                BeThrow(right);
        }

        /// <summary> 改变重力方向 </summary>
        public virtual void changeGravityDir(bool up, float curGriavity = 20f)
        {
            // The sign of the argument is dropped and replaced by the direction. For example,
            // up=true with 20 stores -20, and up=false with -20 stores 20.
            float gg = Mathf.Abs(curGriavity);
            gg *= up ? -1 : 1;
            grivity = gg;
        }

        /// <summary> 设置爆浆效果速度 </summary>
        public virtual void SetBoomEffectSpeed(Vector2 speed)
        {
            
        }

        /// <summary> 设置玩家输入水平速度 </summary>
        public virtual void SetInputPlayerHorizontalSpeed(int x)
        {
 
        }

        /// <summary> 跳 </summary>
        public virtual void Jump(bool isInputDown)
        {
            
        }

        /// <summary> 初始化碰撞信息  </summary>
        public void InitColliderState(UnitColliderState2D coll)
        {
            // Shares the caller's collision state with this component; every query and stuck check
            // reads or writes it.
            _colState2D = coll;
        }
        
        public Collider2D getCollider2D()
        {
            return mCollider2D;
        }

        public void setCollider2DDir(int x, int y = 1)
        {
            // Sets the signs that DetentStuck and DetentStuckScale apply to the collider offset,
            // usually to mirror it.
            mColliderOffsetDir.x = x;
            mColliderOffsetDir.y = y;
        }

        /// <summary>
        /// 检测并移走障碍
        /// </summary>
        protected virtual bool DetentStuck()
        {
            // Checks the "H" collider against the obstacle layers and, for each overlap on the
            // air-wall layer or layer 26, tries to push the unit sideways out of it. The method
            // returns true if the collider still overlaps anything afterwards, which callers store
            // in Stuck.
            ContactFilter2D filter;
            filter = new ContactFilter2D();
            filter.SetLayerMask(_obstacleMask);
            Collider2D collider= mCollider2D;

            // At most five overlapping colliders are returned and handled.
            Collider2D[] results = new Collider2D[5];
            int count = collider.OverlapCollider(filter, results);
            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    // Only overlaps whose layer equals _blockEmptyMask exactly, or layer 26, are
                    // pushed against; all others are skipped. This equality only matches when
                    // _blockEmptyMask holds a single layer.
                    int curLayerValue = 1 << results[i].gameObject.layer;
                    if (curLayerValue == _blockEmptyMask.value)
                    { }
                    else if (curLayerValue == 1 << 26)
                    {
                        // The PropsBase looked up belongs to this unit, not to the overlapped
                        // object, so a unit that is a PT_GungunBoom prop ignores layer-26
                        // overlaps.
                        PropsBase props = gameObject.GetComponent<PropsBase>();
                        if (props != null && props.getCurType() == FenteDor.Level.PropsType.PT_GungunBoom)
                            continue;
                    }
                    else
                        continue;
                    float x;
                    // The collider's world centre is the transform position, plus the Colliders
                    // parent offset, plus the collider offset, each scaled, with the offset signed
                    // by mColliderOffsetDir.
                    x = transform.position.x + mCollidersParent.localPosition.x * transform.localScale.x + collider.offset.x * transform.localScale.x * mColliderOffsetDir.x;
                    float y;
                    y = transform.position.y + collider.offset.y * transform.localScale.y * mColliderOffsetDir.y + mCollidersParent.localPosition.y * transform.localScale.y;

                    Vector2 endPos = new Vector2(x, y);
                    Vector2 size = collider.bounds.size;
                    // Rays reach 0.03 past the collider's half width, so a push-out leaves the
                    // edge 0.03 beyond the wall.
                    float raydis = size.x * 0.5f + 0.03f;
                    float disR = raydis;
                    float disL = raydis;
                    Vector2[] pos = new Vector2[7];
                    // There are seven sample points on the centre's vertical line: the centre,
                    // both edges, and ±0.3 and ±0.15 of the height.
                    pos[0] = endPos;
                    pos[1] = new Vector2(endPos.x, endPos.y - size.y * 0.5f);
                    pos[2] = new Vector2(endPos.x, endPos.y + size.y * 0.5f);
                    pos[3] = new Vector2(endPos.x, endPos.y - size.y * 0.3f);
                    pos[4] = new Vector2(endPos.x, endPos.y - size.y * 0.15f);
                    pos[5] = new Vector2(endPos.x, endPos.y + size.y * 0.3f);
                    pos[6] = new Vector2(endPos.x, endPos.y + size.y * 0.15f);
                    
                    ContactFilter2D rayFilter = new ContactFilter2D();
                    // The rays only hit the air-wall layer and layer 26, whichever overlap
                    // triggered them.
                    LayerMask mask = _blockEmptyMask | (1 << 26);
                    rayFilter.SetLayerMask(mask);

                    RaycastHit2D[] hits = new RaycastHit2D[5];
                    float minZ = disR;
                    bool hasZPointColl = false;
                    for (int j = 0; j < 7; j++)
                    {
                        Vector2 p = pos[j];
                        // This direction is (-disR, 0), so these rays go to the left.
                        Vector2 rightDir = new Vector2(p.x - disR, p.y) - p;
                        int hitCount = Physics2D.Raycast(p, rightDir, rayFilter, hits, disR);
                        if (hitCount > 0)
                        {
                            hasZPointColl = true;
                            // The distance to the left hit is kept at its smallest. For example,
                            // with width 1, disR is 0.53; a hit 0.4 away moves the unit right by
                            // 0.13.
                            float z = p.x - hits[0].point.x;
                            if (z <= minZ)
                            {
                                minZ = z;
                            }
                        }
                    }
                    if (hasZPointColl)
                    {
                        transform.position = new Vector2(transform.position.x + (disR - minZ), transform.position.y);
                    }
                    else
                    {
                        // The right side is only tried when no left ray hit anything; the push is
                        // then to the left by disL minus the nearest distance.
                        float maxZ = disL;
                        bool hasYPointColl = false;
                        for (int j = 0; j < 7; j++)
                        {
                            Vector2 p = pos[j];
                            Vector2 leftDir = new Vector2(p.x + disL, p.y) - p;
                            int hitCount = Physics2D.Raycast(p, leftDir, rayFilter, hits, disL);
                            if (hitCount > 0)
                            {
                                hasYPointColl = true;
                                float z = hits[0].point.x - p.x;
                                if (z < maxZ)
                                {
                                    maxZ = z;
                                }
                            }
                        }
                        if (hasYPointColl)
                        {
                            transform.position = new Vector2(transform.position.x - (disL - maxZ), transform.position.y);
                        }
                    }
                }
                // Overlap is tested again after every push, and this second count decides the
                // result.
                count = collider.OverlapCollider(filter, results);
            }

            if (count > 0)
            {
                // A StuckBlink effect is parented to the first remaining overlap and sized to its
                // bounds plus 0.04, to mark where the unit is stuck.
                GameObject go = GameObject.Instantiate(Resources.Load("Prefab/GameGlobal/StuckBlink") as GameObject);
                Vector2 size = results[0].bounds.size;
                go.transform.parent = results[0].transform;
                go.transform.localScale = new Vector3(size.x + 0.04f, size.y + 0.04f, 1f);
                go.transform.localPosition = results[0].offset;
            }
            return count > 0;
        }
        /// <summary>
        /// 本函数不调整位置，只负责判断是否碰撞  【这俩函数还是判断是否被卡住，和位置调整不太一样】
        /// </summary>
        protected virtual bool DetentStuckWithoutMove()
        {
            // Special flags are cleared, then the method only tests overlap against the obstacle
            // layers minus the air-wall layer; nothing is moved.
            _colState2D.ResetSpecial();
            int layerValue = _obstacleMask;
            layerValue &= ~_blockEmptyMask;
            ContactFilter2D filter;
            filter = new ContactFilter2D();
            filter.SetLayerMask(layerValue);
            Collider2D collider = mCollider2D;

            Collider2D[] results = new Collider2D[5];
            int count = collider.OverlapCollider(filter, results);
            return count > 0;
        }
        protected virtual bool DetentStuckTest()
        {
            // This variant follows the same flow as DetentStuck, but it sets the transform x to an
            // absolute value, rays only hit the air-wall layer, and they reach 0.1 past the half
            // width.
            ContactFilter2D filter;
            filter = new ContactFilter2D();
            filter.SetLayerMask(_obstacleMask);
            Collider2D collider = mCollider2D;

            Collider2D[] results = new Collider2D[5];
            int count = collider.OverlapCollider(filter, results);
            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    int curLayerValue = 1 << results[i].gameObject.layer;
                    if (curLayerValue == _blockEmptyMask.value)
                    { }
                    else if (curLayerValue == 1 << 26)
                    {
                        PropsBase props = gameObject.GetComponent<PropsBase>();
                        if (props != null && props.getCurType() == FenteDor.Level.PropsType.PT_GungunBoom)
                            continue;
                    }
                    else
                        continue;
                    
                    Vector2 endPos;
                    // The height here comes from UnitControl's render position instead of the
                    // Colliders parent, and no parent x offset is added.
                    endPos = new Vector2(transform.position.x + collider.offset.x * transform.localScale.x * mColliderOffsetDir.x, transform.position.y + collider.offset.y * transform.localScale.y * mColliderOffsetDir.y + mUnitControl.getRenderPosition().y * transform.localScale.y * mColliderOffsetDir.y);
                    Vector2 size = collider.bounds.size;
                    float raydis = size.x * 0.5f + 0.1f;
                    float disR = raydis;
                    float disL = raydis;
                    Vector2[] pos = new Vector2[7];
                    pos[0] = endPos;
                    pos[1] = new Vector2(endPos.x, endPos.y - size.y * 0.5f);
                    pos[2] = new Vector2(endPos.x, endPos.y + size.y * 0.5f);
                    pos[3] = new Vector2(endPos.x, endPos.y - size.y * 0.3f);
                    pos[4] = new Vector2(endPos.x, endPos.y - size.y * 0.15f);
                    pos[5] = new Vector2(endPos.x, endPos.y + size.y * 0.3f);
                    pos[6] = new Vector2(endPos.x, endPos.y + size.y * 0.15f);

                    ContactFilter2D rayFilter = new ContactFilter2D();
                    rayFilter.SetLayerMask(_blockEmptyMask);

                    RaycastHit2D[] hits = new RaycastHit2D[5];
                    // The left hit furthest to the right wins. For example, a hit at x=2 with disR
                    // 0.6 gives 2.6, and the transform x becomes 2.7.
                    float minZ = endPos.x - disR;
                    bool hasZPointColl = false;
                    for (int j = 0; j < 7; j++)
                    {
                        Vector2 p = pos[j];
                        Vector2 rightDir = new Vector2(p.x - disR, p.y) - p;
                        int hitCount = Physics2D.Raycast(p, rightDir, rayFilter, hits, disR);
                        if (hitCount > 0)
                        {
                            hasZPointColl = true;
                            float z = hits[0].point.x + disR;
                            if (z > minZ)
                            {
                                minZ = z;
                            }
                        }
                    }
                    if (hasZPointColl)
                    {
                        // The 0.1 margin sets the transform x, not the collider centre, past the
                        // wall-based value.
                        Vector2 target = new Vector2(minZ + 0.1f, transform.position.y);
                        transform.position = target;
                    }
                    else
                    {
                        // The right side runs only without a left hit. It keeps the leftmost hit.x
                        // minus disL, then sets x 0.1 lower.
                        float maxZ = endPos.x + disL;
                        bool hasYPointColl = false;
                        for (int j = 0; j < 7; j++)
                        {
                            Vector2 p = pos[j];
                            Vector2 leftDir = new Vector2(p.x + disL, p.y) - p;
                          
                            int hitCount = Physics2D.Raycast(p, leftDir, rayFilter, hits, disL);
                            if (hitCount > 0)
                            {
                                hasYPointColl = true;
                                float z = hits[0].point.x - disL;
                                if (z < maxZ)
                                {
                                    maxZ = z;
                                }
                            }
                        }
                        if (hasYPointColl)
                        {
                            Vector2 target = new Vector2(maxZ - 0.1f, transform.position.y);
                            transform.position = target;
                        }
                    }
                }
                count = collider.OverlapCollider(filter, results);
            }

            if (count > 0)
            {
                GameObject go = GameObject.Instantiate(Resources.Load("Prefab/GameGlobal/StuckBlink") as GameObject);
                Vector2 size = results[0].bounds.size;
                go.transform.parent = results[0].transform;
                go.transform.localScale = new Vector3(size.x + 0.04f, size.y + 0.04f, 1f);
                go.transform.localPosition = results[0].offset;
            }
            // As in DetentStuck, the result reflects overlap after the pushes, and a StuckBlink
            // marks the first remaining overlap.
            return count > 0;
        }

        public virtual void DetentStuckScale()
        {
            // A unit already stuck skips the snapping below and only retries the push-out.
            if (IsStuck)
            {
                _colState2D.Stuck = DetentStuck();
                return;
            }
            Vector3 point = transform.position;
            Vector2 endPos = new Vector2(transform.position.x + mCollidersParent.localPosition.x * transform.localScale.x + mCollider2D.offset.x * transform.localScale.x * mColliderOffsetDir.x, transform.position.y + mCollider2D.offset.y * transform.localScale.y * mColliderOffsetDir.y + mCollidersParent.localPosition.y * transform.localScale.y);
            Vector2 size = mCollider2D.bounds.size;
            // raydisH extends each vertical and horizontal ray 0.1 past the collider edge. raydisW
            // is the gap left between the collider and the surface after each snap.
            float raydisH = 0.1f;
            float raydisW = 0.05f;       // 向下滚动了1～2帧才能定下贴地位置
            // Only indices 1 to 5 are cast from. posH lies on the vertical centre line for side
            // rays, and posV lies on the horizontal centre line for up and down rays.
            Vector2[] posH = new Vector2[7];
            posH[0] = endPos;
            posH[1] = new Vector2(endPos.x, endPos.y + size.y / 2);
            posH[2] = new Vector2(endPos.x, endPos.y + size.y / 4);
            posH[3] = new Vector2(endPos.x, endPos.y);
            posH[4] = new Vector2(endPos.x, endPos.y - size.y / 4);
            posH[5] = new Vector2(endPos.x, endPos.y - size.y / 2);

            // Despite its name, this is the length of the left and right rays: half the width plus
            // 0.1.
            float raydisV = size.x / 2 + raydisH;
            Vector2[] posV = new Vector2[7];
            posV[0] = endPos;
            posV[1] = new Vector2(endPos.x + size.x / 2, endPos.y);
            posV[2] = new Vector2(endPos.x + size.x / 4, endPos.y);
            posV[3] = new Vector2(endPos.x, endPos.y);
            posV[4] = new Vector2(endPos.x - size.x / 4, endPos.y);
            posV[5] = new Vector2(endPos.x - size.x / 2, endPos.y);


            float raydisVDOWN = size.y / 2 + raydisH;

            bool hasPointColl = false;
            ContactFilter2D filter;
            RaycastHit2D[] hits = new RaycastHit2D[1];
            // The first downward ray that reaches "Ground" within half the height plus 0.1 sets
            // the bottom 0.05 above the hit point.
            for (int i = 1; i < 6; i++)
            {
                filter = new ContactFilter2D();
                filter.SetLayerMask(1 << LayerMask.NameToLayer("Ground"));
                Vector2 dir = new Vector2(0f, -1f);
                if (Physics2D.Raycast(posV[i], dir, filter, hits, raydisVDOWN) > 0)
                {
                    hasPointColl = true;
                    // z is how far the bottom edge sits below the hit. For example, with height 1,
                    // centre y 5 and a hit at 4.7, z is 0.2 and the unit rises 0.25. With a hit at
                    // 4.42, z is -0.08 and the unit drops 0.03.
                    float z = size.y / 2 - (endPos.y - hits[0].point.y);
                    transform.position = new Vector3(point.x, point.y + z + raydisW);
                    point = transform.position;
                    endPos = new Vector2(transform.position.x + mCollidersParent.localPosition.x * transform.localScale.x + mCollider2D.offset.x * transform.localScale.x * mColliderOffsetDir.x, transform.position.y + mCollider2D.offset.y * transform.localScale.y * mColliderOffsetDir.y + mCollidersParent.localPosition.y * transform.localScale.y);
                    break;
                }
            }

            // The ceiling is only checked when no ground was found: the first upward ray reaching
            // "Obstacle" moves the unit down until its top sits 0.05 below the hit.
            if (!hasPointColl)
            {
                Vector2 up = new Vector2(0, 1f);
                Vector2 down = new Vector2(0, -1f);
                for (int i = 1; i < 6; i++)
                {
                    filter = new ContactFilter2D();
                    filter.SetLayerMask(1 << LayerMask.NameToLayer("Obstacle"));
                    if (Physics2D.Raycast(posV[i], up, filter, hits, raydisVDOWN) > 0)
                    {
                        // For example, with height 1, centre y 5 and a hit at 5.3, z is 0.2 and
                        // the unit drops 0.25.
                        float z = size.y / 2 - (hits[0].point.y - endPos.y);
                        transform.position = new Vector3(point.x, point.y - z - raydisW);
                        point = transform.position;
                        endPos = new Vector2(transform.position.x + mCollidersParent.localPosition.x * transform.localScale.x + mCollider2D.offset.x * transform.localScale.x * mColliderOffsetDir.x, transform.position.y + mCollider2D.offset.y * transform.localScale.y * mColliderOffsetDir.y + mCollidersParent.localPosition.y * transform.localScale.y);
                        /// 贴地判断
                        filter = new ContactFilter2D();
                        hits = new RaycastHit2D[1];
                        // After being pushed down from a ceiling, ground is searched again and the
                        // unit is lifted onto it the same way. The rays start from the sample
                        // points taken before the move.
                        for (int j = 1; j < 6; j++)
                        {
                            filter.SetLayerMask(1 << LayerMask.NameToLayer("Ground"));
                            if (Physics2D.Raycast(posV[j], down, filter, hits, raydisVDOWN) > 0)
                            {
                                hasPointColl = true;
                                float z2 = size.y / 2 - (endPos.y - hits[0].point.y);
                                transform.position = new Vector3(point.x, point.y + z2 + raydisW);
                                point = transform.position;
                                endPos = new Vector2(transform.position.x + mCollidersParent.localPosition.x * transform.localScale.x + mCollider2D.offset.x * transform.localScale.x * mColliderOffsetDir.x, transform.position.y + mCollider2D.offset.y * transform.localScale.y * mColliderOffsetDir.y + mCollidersParent.localPosition.y * transform.localScale.y);
                                break;
                            }
                        }

                        // Only the first ceiling hit is handled.
                        break;
                    }
                }
            }
            
            // Side rays go out from each height in turn. The first height with a hit on exactly
            // one side sets the horizontal correction and ends the loop.
            for (int i = 1; i < 6; i++)
            {
                point = transform.position;
                endPos = new Vector2(transform.position.x + mCollidersParent.localPosition.x * transform.localScale.x + mCollider2D.offset.x * transform.localScale.x * mColliderOffsetDir.x, transform.position.y + mCollider2D.offset.y * transform.localScale.y * mColliderOffsetDir.y + mCollidersParent.localPosition.y * transform.localScale.y);
                filter = new ContactFilter2D();
                hits = new RaycastHit2D[1];
                filter.SetLayerMask(1 << LayerMask.NameToLayer("Obstacle"));
                Vector2 targetLeft = new Vector2(endPos.x - size.x / 2, endPos.y) - endPos;
                Vector2 targetRight = new Vector2(endPos.x + size.x / 2, endPos.y) - endPos;
                targetLeft = new Vector2(-1f, 0f);
                targetRight = new Vector2(1f, 0f);
                int countLeft = Physics2D.Raycast(posH[i], targetLeft, filter, hits, raydisV);
                int countRight = Physics2D.Raycast(posH[i], targetRight, filter, hits, raydisV);
                // Walls on both sides leave x unchanged, since moving away from one would move the
                // unit toward the other.
                if (countLeft > 0 && countRight > 0)
                {
                    break;
                }
                else if (countLeft > 0)
                {
                    // For example, with width 1, centre x 3 and a left hit at 2.8, z is 0.3 and
                    // the unit moves right 0.35, leaving a 0.05 gap. The right branch mirrors
                    // this.
                    float z = size.x / 2 - (endPos.x - hits[0].point.x);
                    transform.position = new Vector3(point.x + z + raydisW, point.y);
                    break;
                }
                else if (countRight > 0)
                {
                    float z = size.x / 2 - (hits[0].point.x - endPos.x);
                    transform.position = new Vector3(point.x - z - raydisW, point.y);
                    break;
                }

            }
            // The final push-out and overlap test always runs, and its result becomes Stuck.
            _colState2D.Stuck = DetentStuck();
        }
    }
}
