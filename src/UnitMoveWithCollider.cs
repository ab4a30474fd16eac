/*
 * Moves a character or throwable item by testing a shifted copy of its collider against wall and
 * one-way platform layers, instead of letting a rigidbody simulate it. Each frame a caller runs
 * UpdateMovePlayer for input-driven units or UpdateMoveBoom for bouncing items. Both turn the
 * stored per-second speed fallSpeed, and the contact flags left by the previous Move, into this
 * frame's displacement and pass it to Move. Move clears the shared UnitColliderState2D, resolves
 * horizontal and then vertical contact, translates the transform and rebuilds the flags that the
 * next update reads. InitColliderState must supply that state object before the first update, and
 * the jump, input, throw and catch setters only change fields that the next update consumes.
 */
using FenteDor.Unit;
using UnityEngine;
using Rewired;
/// <summary>
///
/// 使用碰撞检测 模拟一个RigidBody  枚举  Character Effect Product Other
/// </summary>
public class UnitMoveWithCollider : MonoBehaviour
{
	#region localVar

    /// <summary>
    /// Defaults to Props until InitItemType runs; only Player units get stuck-jump escape,
    /// animation broadcasts and a stopped rise on hitting a ceiling.
    /// </summary>
    private ItemType itemType = ItemType.Props;
    public bool IsGround { get { return _colState2D.Bottom; } }
    public bool IsTop { get { return _colState2D.Top; } }
    public bool IsStuck { get { return _colState2D.Stuck; } }
    public bool IsBeCatch { get { return _colState2D.BeCatch; } }
    public bool IsBeThrow { get { return _colState2D.BeThrow; } }
    /// <summary>
    /// True after a side hit in the last Move; thrown and bouncing units use it to reverse their
    /// horizontal speed.
    /// </summary>
    public bool IsColliderHorizontal{ get {return _colState2D.Left|| _colState2D.Right; } }

    //检测皮肤的厚度（碰撞的缓冲距离）
    [Tooltip("皮肤的厚度 检测点的位置在碰撞层的位置减去皮肤厚度的位置")]
    [SerializeField]
    private float _skin = 0.05f;

    //整砖
    [Tooltip("整砖墙的碰撞层")]
    [SerializeField]
    private LayerMask _obstacleMask = 256;

    //半砖
    [Tooltip("半砖墙的碰撞层")]
    [SerializeField]
    private LayerMask _onewayPlatformsMask = 512;

    //空气墙
    [Tooltip("空气墙碰撞层")]
    [SerializeField]
    private LayerMask _blockEmptyMask = 4096;

	/// <summary>
	/// Subtracted from fallSpeed.y as grivity * deltaTime each airborne frame, so at 60 fps the
	/// value 24 removes 0.4 m/s per frame.
	/// </summary>
	[Tooltip("重力的速度 m/s (一帧移动40个像素 0.4*60)")]

    [SerializeField]
    private float grivity = 24.0f;		//重力              0.4*60     m/s 
	[Tooltip("水平的速度")]
    [SerializeField]
	private float horizontalSpeed = 4.0f; //水平速度
	[Tooltip("单跳的 y轴 速度")]
    [SerializeField]
	private float singleJump_speed = 10; //单跳速度
	[Tooltip("双跳的 y轴 速度")]
    [SerializeField]
	private float doubleJump_speed = 8; //双跳速度
	/// <summary>
	/// Clamps the vertical speed in both directions, so it also caps upward speed after a ceiling
	/// bounce.
	/// </summary>
	[Tooltip("最大的下落速度")]
    [SerializeField]
	private float maxFallSpeed = 900f;  //最大下落速度

	[Tooltip("玩家能爬的最抖坡度 (目前没使用)")]
	[SerializeField]
	private float _slopeLimit;


    /// <summary>
    /// Stays 0 unless Awake finds a Dynamic Rigidbody2D, in which case GetDefualtHorizontalSpeed
    /// returns 0.
    /// </summary>
    float defaultSpeed;
	private Rigidbody2D _rigidBody2D;
    private UnitColliderState2D _colState2D;
    private Collider2D mCollider2D;
	[Tooltip("抖坡速度曲线 （没使用)")]
	public AnimationCurve slopeSpeedMultiplier = new AnimationCurve(new Keyframe(0, 1), new Keyframe(90, 0));

	[Tooltip("x 轴帅衰减的速度")]
	[SerializeField]
	[Range(0,1)]
    private float AttenuateX = 0.2f;

	[Tooltip("y 轴衰减的速度")]
	[SerializeField]
	[Range(0,1)]
    private float AttenuateY = 0.2f;

	/// <summary>
	/// Speeds at or below this value on the ground are zeroed instead of bounced or damped, which
	/// lets a bouncing item settle.
	/// </summary>
	[Tooltip("回弹速度的最大值 小于这个数值 对应轴速度清空")]
    [SerializeField]
	private float VibrationSpeedMax = 1.0f;


	[Tooltip("被扔出去 水平速度大小")]
    [SerializeField]
	private float DropHorizontalSpeed = 5.0f;
	[Tooltip("被扔出去 垂直速度大小")]
    [SerializeField]
	private float DropVerticalSpeed = 5.0f;


	/// <summary>
	/// Applied as a displacement in Move, not as a speed, so it is not scaled by deltaTime.
	/// </summary>
	[Tooltip("被卡墙 人物跳跃的像素点 (0.1f == 10像素点)")]
    [SerializeField]
    private float StuckJumpStep = 0.1f;

    private LayerMask _curMask;
    /// <summary>
    /// The displacement actually applied after collision, divided by deltaTime; it is what the
    /// animation events receive.
    /// </summary>
    public Vector3 Velocity;
    public bool IgnoreOneWayPlatforms;
    bool _lastFramIsGround;
    Renderer mRenderIcon;
    int originRenderOrder;
    /// <summary>
    /// Multiplies every probe offset and correction per axis; setCollider2DDir writes it with
    /// integer components.
    /// </summary>
    private Vector2 mColliderOffsetDir = Vector2.one;
    /// <summary>
    /// Per-second velocity carried between frames; the update methods read it, set it from the
    /// clamped result and then scale a copy by deltaTime.
    /// </summary>
    Vector2 fallSpeed;
    bool isDoubleJumpLock;
    bool isSingleJumpLock;
    /// <summary>
    /// Set only while stuck with a pending jump; Move then lifts the unit by StuckJumpStep.
    /// </summary>
    bool isStuckJump;
    float inputX;
    /// <summary>
    /// Latched by Jump and cleared when an update consumes it, so one press gives at most one jump.
    /// </summary>
    bool isInputJump;



    SpriteRenderer mSpriteRender;

    Vector3 scale;
    int selfID;
    #endregion

    /// <summary>
    /// Needs a child Renderer that also has a SpriteRenderer, a child at "Colliders/H" with a
    /// Collider2D, and a Rigidbody2D on this object; otherwise these lookups fail.
    /// </summary>
    private void Awake()
    {
        mRenderIcon = GetComponentInChildren<Renderer>();

        mSpriteRender = mRenderIcon.GetComponent<SpriteRenderer>();
        originRenderOrder = mRenderIcon.sortingOrder; //记录一下初始化的渲染层


        mCollider2D = transform.Find("Colliders/H").GetComponent<Collider2D>();
        _rigidBody2D = transform.GetComponent<Rigidbody2D>();
        if (_rigidBody2D.bodyType == RigidbodyType2D.Dynamic)
        {
            defaultSpeed = this.horizontalSpeed;
        }
    }


    void Start()
    {
        selfID = gameObject.GetInstanceID();
        // Caches localScale.
        UpdateDynmaicData();
    }
    #region public
	//玩家输入轮询
	public virtual void UpdateMovePlayer()
	{

        Vector3 velocity = Vector3.zero;
        // A thrown unit ignores stick input and keeps its throw speed; the jump latch is dropped
        // unless stuck, so it can only jump out of a wall.
        if (IsBeThrow)
	    {
            if (!IsStuck)
	        {
	            isInputJump = false;
	        }
	        velocity.x = fallSpeed.x;
	        // Flags come from the previous Move, so the reversal takes effect one frame after the
	        // side hit.
	        if (IsColliderHorizontal)
	        {
                velocity.x = velocity.x * -1;
	        }
	    }
	    else
	    {
            velocity.x = inputX  * horizontalSpeed;
	    }

        velocity.y = 0;
		// While stuck, all speed and both jump locks are cleared; a jump press becomes
		// isStuckJump, which Move turns into a fixed upward step.
		if(IsStuck)
		{
		    fallSpeed = Vector2.zero;
			velocity = fallSpeed;
			isSingleJumpLock = false;
			isDoubleJumpLock = false;
			isStuckJump = false;
			if(isInputJump)
			{
			    isInputJump = false;
			    if (IsStuck)
			    {
			        isStuckJump = true;
			    }
			}
		}
		
		else if(IsGround)
		{
            	//通常按照重力下落
            fallSpeed.y = 0;
			isSingleJumpLock = false;
			isDoubleJumpLock = false;
			isStuckJump = false;
			velocity.y = 0;
			// One frame of gravity is still applied on the ground so that the displacement exceeds
			// the 0.001 threshold and MoveVertical re-detects the floor: 24 * (1/60) = 0.4 m/s
			// gives -0.0067 per frame.
			fallSpeed.y -= grivity * UnityEngine.Time.deltaTime;
			velocity.y = fallSpeed.y;
			velocity.y = Mathf.Clamp (velocity.y, -maxFallSpeed, maxFallSpeed);
            if (isInputJump) //玩家用手柄输入
			{
				isInputJump = false;
			    if (IsStuck)
			    {
			        isStuckJump = true;
			    }
				fallSpeed.y = singleJump_speed;
				velocity.y = fallSpeed.y;
				isSingleJumpLock = true;

			}
		} else if (IsTop) //上墙
        {
            // A ceiling hit flips the stored vertical speed, for example +3 becomes -3, so the
            // unit falls back at the speed it rose.
            fallSpeed.y *= -1; //正常情况下y轴 下落是-- 上升是++
            velocity.y = fallSpeed.y;
            velocity.y = Mathf.Clamp(velocity.y, -maxFallSpeed, maxFallSpeed);
        }
		else
		{
            	//通常按照重力下落
			fallSpeed.y -= grivity * UnityEngine.Time.deltaTime;
			velocity.y = fallSpeed.y;
			velocity.y = Mathf.Clamp (velocity.y, -maxFallSpeed, maxFallSpeed);
            if (isInputJump) //玩家用手柄输入
			{
				isInputJump = false;
				// The first air jump counts as the single jump even after walking off a ledge, and
				// the second uses doubleJump_speed and raises the double-jump animation event.
				if (!isSingleJumpLock) //判断为单跳 还是二段跳
				{
					fallSpeed.y = singleJump_speed;
					velocity.y = fallSpeed.y;
					isSingleJumpLock = true;
				} else if(!isDoubleJumpLock)
				{
					fallSpeed.y = doubleJump_speed;
					velocity.y = fallSpeed.y;
					isDoubleJumpLock = true;
                    EventCenter.Broadcast(EGameEvent.Character_AnimChangeDoubleJump, selfID);
				}
			}
		}
		// Stores the clamped per-second velocity, including any reversed x, before it is scaled
		// into this frame's displacement.
		fallSpeed = velocity;
		velocity *= UnityEngine.Time.deltaTime;
		Move(velocity);
	}

    public virtual void UpdateMoveBoom()
    {
        Vector3 velocity = Vector3.zero;
        velocity.y = fallSpeed.y;
        velocity.x = fallSpeed.x;

        // A stuck item loses all speed; unlike a player, it has no stuck-jump escape in Move.
        if (IsStuck)
        {
             fallSpeed = Vector2.zero;
             velocity = fallSpeed;
        }

        else
        {
            if (IsGround)
            {
                // A falling item is reflected with damping: with AttenuateY 0.2, -6 becomes 4.8,
                // while -0.8 (not above the 1.0 limit) becomes 0.
                if (velocity.y < 0)
                {
                    //弹跳的情况
                    if (Mathf.Abs(velocity.y) > VibrationSpeedMax)
                    {
                        velocity.y  = velocity.y * (1-AttenuateY);
                        velocity.y = velocity.y * -1;
                    }
                    else
                    {
                        velocity.y = 0;
                    }
                }

                // Ground friction works the same way on x: 3 becomes 2.4, and anything at or below
                // the limit stops.
                if (Mathf.Abs(velocity.x) > VibrationSpeedMax)
                {
                    velocity.x = velocity.x * (1 - AttenuateX);
                }
                else
                {
                    velocity.x = 0;
                }
            }
            else if (IsTop)
            {
                fallSpeed.y *= -1; //正常情况下y轴 下落是-- 上升是++
                velocity.y = fallSpeed.y;
                velocity.y = Mathf.Clamp(velocity.y, -maxFallSpeed, maxFallSpeed);
            }
            else//正常的坠落
            {
                //通常按照重力下落
                fallSpeed.y -= grivity * UnityEngine.Time.deltaTime;
                velocity.y = fallSpeed.y;
                velocity.y = Mathf.Clamp(velocity.y, -maxFallSpeed, maxFallSpeed);
            }

            if (IsColliderHorizontal)
            {
                velocity.x = velocity.x * -1;
            }
        }

        // No gravity is added while grounded, so a settled item passes delta.y 0 and keeps its
        // ground flag through the last-frame check in Move.
        fallSpeed = velocity;
        velocity *= UnityEngine.Time.deltaTime;
        Move(velocity);
    }


    public void Move(Vector3 delta)
    {
        // Contact flags are rebuilt from scratch each call, so the previous ground state is saved
        // first for the settling and landing checks below.
        _curMask = _obstacleMask;
        //记录刚才是否在地面
        _lastFramIsGround = IsGround;
        //每帧开始之前 重置碰撞状态
        _colState2D.Reset();
        //创建动态数据 用于接口调用
        UpdateDynmaicData();
        // Stuck is read after Reset; a still-stuck player is re-tested with its current collider,
        // without any probe offset, and can only be lifted by StuckJumpStep.
        if(_colState2D.Stuck == true)
        {
            fallSpeed = Vector2.zero;
            delta.y = 0;
            if (itemType == ItemType.Player)
            {
                _colState2D.Stuck = DetentStuckWithoutMove();

                //有跳跃指令传过来
                if (isStuckJump)
                {
                    delta.y = StuckJumpStep; //增加y轴移动距离 实现卡顿阻碍跳跃; 0.1f实际上是10个像素点; 
                }
            }
        }
        else
        {
            // Axes whose displacement is 0.001 or less skip the collision probe entirely.
            if (Mathf.Abs(delta.x) > 0.001f)
            {
                MoveHorizontal(ref delta);
            }
            if (Mathf.Abs(delta.y) > 0.001f)
            {
                MoveVertical(ref delta);
            }

            //当横轴移动物体后 根据纵轴移动了0 判断当前物体还在地面
            if (delta.y == 0 && _lastFramIsGround)
            {
                _colState2D.Bottom = true;
            }
        }


        delta.z = 0;

        transform.Translate(delta, UnityEngine.Space.World);

        //play with speed
        if (UnityEngine.Time.deltaTime > 0)
        {
            Velocity = delta / UnityEngine.Time.deltaTime;
        }

        // Cleared at the end of every Move, so a caller must set it again before each move in
        // which it should apply.
        IgnoreOneWayPlatforms = false;//特效相关

        if (itemType == ItemType.Player)
        {
            EventCenter.Broadcast(EGameEvent.Character_AnimValueHorizontal, selfID,Velocity.x);
            EventCenter.Broadcast(EGameEvent.Character_AnimValueVertical, selfID, Velocity.y);
        }
    }

    #endregion



    #region private

    /// <summary>
    /// 横土上的碰撞检测处理
    /// </summary>
    /// <param name="delta"></param>
    void MoveHorizontal(ref Vector3 delta)
    {
        var direction = delta.x > 0;
        var contactFilter = new ContactFilter2D();
        contactFilter.SetLayerMask(_obstacleMask);

        // This is the same collider object, not a copy; its offset is moved to probe the target
        // position and must be restored before the method ends.
        var originalSize = mCollider2D;
        var originalOffset = originalSize.offset;

        //增加 permanenteffect                             时时刻刻查看周围的情况 
        var colliderOffset = originalOffset;
        colliderOffset.x += delta.x * mColliderOffsetDir.x;
        originalSize.offset = colliderOffset;

        var collider = new Collider2D[5];
        // Only walls on the obstacle mask block sideways movement, so one-way platforms never stop
        // horizontal motion.
        var count = originalSize.OverlapCollider(contactFilter, collider);
        if (count > 0)
        {
            // The probe backs off in 0.01 steps until it no longer overlaps, so the correction has
            // 0.01 precision.
            float step = direction ? -0.01f * mColliderOffsetDir.x: 0.01f * mColliderOffsetDir.x;
            var extraX = 0f;
            while (count > 0)
            {
                extraX += step;
                colliderOffset.x += step;
                originalSize.offset = colliderOffset;

                count = originalSize.OverlapCollider(contactFilter, collider);

            }

            // Moving right by 0.1 into a wall overlapped by 0.035 takes four steps, giving extraX
            // -0.04 and delta.x 0.1 - 0.04 - 0.05 = 0.01 with the default skin.
            if (direction)
            {
                delta.x += extraX * mColliderOffsetDir.x;
                delta.x -= _skin; //使得构成接触
                _colState2D.Right = true;
            }
            else
            {
                delta.x += extraX* mColliderOffsetDir.x;
                delta.x += _skin; //使得构成接触
                _colState2D.Left = true;
            }
        }
        //一次绝对回位
        originalSize.offset = originalOffset;
    }
    /// <summary>
    /// 纵轴上的碰撞检测处理
    /// </summary>
    /// <param name="delta"></param>
    void MoveVertical(ref Vector3 delta)
    {
        bool direction = delta.y < 0;
        var contactFilter = new ContactFilter2D();
        // One-way platforms are added to the filter only when falling, so upward motion passes
        // through them.
        LayerMask layerCheckMask = _obstacleMask;
        if (direction) //只有下落 才检测出单程平台
        {
            layerCheckMask = _obstacleMask | _onewayPlatformsMask;
        }
        contactFilter.SetLayerMask(layerCheckMask);

        var originSize = mCollider2D;
        var originalOffset = originSize.offset;

        var collider = new Collider2D[5];
        //保证在碰撞体内部
        originSize.offset = originalOffset;
        // First tests the unshifted collider; if the first overlap it returns is on the one-way
        // layer, the body is inside a platform and the move is left uncorrected so that it can
        // pass through.
        var count = originSize.OverlapCollider(contactFilter, collider);

        // Comparing 1 << layer with the mask only matches when _onewayPlatformsMask holds exactly
        // one layer bit.
        if (count > 0)
        {
            //取距离最近的碰撞体的层级
            var layer = (1 << collider[0].gameObject.layer);
            //如果碰撞体在包括单波平台内 取距离最近的碰撞体是单波平台 那么无法忽略
            if (layer == _onewayPlatformsMask)
            {
                //从单程平台跳入内部
                return;
            }
        }

        //增加 虚拟的碰撞体
        var originalColliderOffset = originalOffset; //虚拟碰撞体
        // Probes the target height by shifting the offset, the same way MoveHorizontal does.
        originalColliderOffset.y += delta.y * mColliderOffsetDir.y;
        originSize.offset = originalColliderOffset;



        var collider2 = new Collider2D[5];
        var count2 = originSize.OverlapCollider(contactFilter, collider2);

        if (count2 > 0)
        {
            var layer = (1 << collider2[0].gameObject.layer);

            if (delta.y == 0 && (layer == _onewayPlatformsMask) && !_lastFramIsGround)
            {
                //在上一帧 物体还没有到地面 此时一次更新比较大 可能越过了单程墙
                delta.y = fallSpeed.y * UnityEngine.Time.deltaTime;
                originSize.offset = originalOffset;

                return;
            }

            //往上跳的时候 检测到单程平台
            if (!direction && (layer == _onewayPlatformsMask))
            {
               // Rising into a one-way platform is not blocked; the offset is restored before
               // returning.
               originSize.offset = originalOffset;
               return;
            }

            // Backs the probe toward the start in 0.01 steps until it is clear.
            var step = direction ? 0.01f * mColliderOffsetDir.y : -0.01f * mColliderOffsetDir.y;
            var extraY = 0f;
            while (count2 > 0)
            {
                extraY += step;
                originalColliderOffset.y += step;
                originSize.offset = originalColliderOffset;

                count2 = originSize.OverlapCollider(contactFilter, collider2);

            }

            //自身碰到底面 但是 自身是buff层 不参与y轴碰撞计算的
            if (direction)
            {
                // A unit that was already grounded stays put instead of creeping by the step
                // residue; a landing unit is moved down to the surface.
                if (_lastFramIsGround)
                {
                    delta.y = 0;
                }
                else
                {
                    delta.y += extraY * mColliderOffsetDir.y;
                }
                _colState2D.Bottom = true;

                // Landing ends the thrown state, which returns a player to normal input control.
                if (IsBeThrow)
                {
                    _colState2D.BeThrow = false;
                }
            }
            else//碰到了顶部
            {
                // Upward hits are pulled back by the skin, mirroring the horizontal case.
                delta.y += extraY * mColliderOffsetDir.y;
                delta.y -= _skin; //使得构成接触
                _colState2D.Top = true;
                // A free player stops rising at a ceiling; thrown units and items keep their speed
                // for the IsTop reflection in the next update.
                if (itemType == ItemType.Player && !IsBeThrow)
                {
                    fallSpeed.y = 0;
                }
            }
        }
        originSize.offset = originalOffset;
    }

    bool HandleHorizontalSlope(ref Vector3 delta, float angle)
    {
        //马上要上斜坡了
        if (Mathf.RoundToInt(angle) == 90)
        {
            return false;
        }
        return true;
    }

    void UpdateDynmaicData()
    {
        scale = transform.localScale;
    }

    /// <summary>
    /// @以_center为圆心  矩圆形半径的平方  某个轴的量 轴的方向
    /// </summary>
    /// <param name="_center"></param>
    /// <param name="v"></param>
    /// <param name="radiusSqr"></param>
    /// <param name="xAxis"> 知道x轴的值 求y轴的值反之 </param>
    Vector2 GetposMapCircle(Vector3 _center, float v, float radiusSqr, bool xAxis = true, float factor = 1.0f)
    {
        // Returns the point on the circle around _center whose squared radius is radiusSqr, given
        // one coordinate: with center (0,0), radiusSqr 25 and v 3 it gives (3,4), or (3,-4) with
        // factor -1; a negative root argument is clamped to 0.
        var result = Vector2.zero;
        if (xAxis)
        {
            result.x = v;
            result.y = Mathf.Sqrt(Mathf.Clamp(radiusSqr - (v - _center.x) * (v - _center.x), 0, 1000)) * factor + _center.y;
        }
        else
        {
            result.y = v;
            result.x = Mathf.Sqrt(Mathf.Clamp(radiusSqr - (v - _center.y) * (v - _center.y), 0, 1000)) * factor + _center.x;
        }
        return result;
    }




    /// <summary>
    /// Tests the collider as it stands against the obstacle mask; if the first overlap is an air
    /// wall, it pushes the unit out sideways and reports not stuck, otherwise any overlap means
    /// stuck.
    /// </summary>
    bool DetentStuck()
    {
		var contactFilter = new ContactFilter2D();
		contactFilter.SetLayerMask(_obstacleMask);
        var originalSize = mCollider2D;
		var collider = new Collider2D[5];
		var count = originalSize.OverlapCollider(contactFilter, collider);

        if (count > 0)
        {
            //取距离最近的碰撞体的层级
            var layer = (1 << collider[0].gameObject.layer);
            //如果碰撞体在空气墙 那么无法忽略
            if (layer == _blockEmptyMask)
            {
                Vector2 originPosition = Vector2.zero;
                originPosition = new Vector2(transform.position.x + originalSize.offset.x, transform.position.y + originalSize.offset.y);

                Vector2 rectSizeHalf = Vector2.zero;
                rectSizeHalf = originalSize.bounds.size;
                // Half of the world bounds width is used both as the ray length and as the
                // distance kept from the hit point.
                var radius = rectSizeHalf.x * 0.5f;

                //从物体中心想左边发射一个射线
                Vector2 directionToLeft = (new Vector2(originPosition.x - radius, originPosition.y) - originPosition);
                ContactFilter2D conFilter = new ContactFilter2D();
                conFilter.SetLayerMask(_blockEmptyMask);
                var raycastArray = new RaycastHit2D[5];
                var rayCount = Physics2D.Raycast(originPosition, directionToLeft, conFilter, raycastArray, radius);

                if (rayCount > 0)
                {
                    // If the air wall is hit at x 5 by a body 1 wide, the transform moves to 5 +
                    // 0.5 + 0.02 = 5.52, keeping its y.
                    Vector2 changedPosition = new Vector2(raycastArray[0].point.x + radius + 0.02f, transform.position.y);
                    transform.position = changedPosition;
                    return false;
                }

                //否则从物体的右方发射一个射线
                Vector2 directionToRight = (new Vector2(originPosition.x + radius, originPosition.y) - originPosition);
                rayCount = Physics2D.Raycast(originPosition, directionToRight, conFilter, raycastArray, radius);
                if (rayCount > 0)
                {
                    Vector2 changedPosition2 = new Vector2(raycastArray[0].point.x - radius - 0.02f, transform.position.y);
                    transform.position = changedPosition2;
                }
                return false;


            }
           
        }
        return count > 0;
    }

    bool DetentStuckWithoutMove()
    {
        _colState2D.ResetSpecial();
		var contactFilter = new ContactFilter2D();
        // Air-wall bits are removed from the mask, so an air wall alone never keeps a player
        // stuck.
        int layerIntMask = (int)_obstacleMask;
        layerIntMask &= ~(int)_blockEmptyMask;

        contactFilter.SetLayerMask(layerIntMask);
		var originalSize = mCollider2D;
		var collider = new Collider2D[5];
		var count = originalSize.OverlapCollider(contactFilter, collider);
		return count > 0;
    }
    #endregion public

    #region interface


    /// <summary>
    /// Clears the contact flags, jump locks and speed so that a caught or released unit starts from
    /// rest.
    /// </summary>
    public void SetCatchChange(bool beCatch)
    {
        _colState2D.Reset();
        _colState2D.ResetSpecial();
        isSingleJumpLock = false;
        isDoubleJumpLock = false;
        _colState2D.BeCatch = beCatch;
        fallSpeed = Vector2.zero;
        if (beCatch)
        {
            if (itemType == ItemType.Player)
            {
            }
        }
    }

    public Renderer GetRenderIcon()
    {
        return mRenderIcon;
    }

    public Vector2 GetRenderIconSize()
    {
        return mSpriteRender.sprite.bounds.size;
    }

    public void BeThrow(bool right)
    {
        _colState2D.BeThrow = true;
        // The throw first checks whether the release point is inside a wall; a stuck unit gets no
        // throw speed.
        _colState2D.Stuck = DetentStuck();

        if (IsStuck)
        {
            fallSpeed = Vector2.zero;
        }
        else
        {
            SetInternalFallSpeed(right);
        }
    }

    public void SetInternalFallSpeed(bool right)
    {
        // Facing right gives (5,5) with the defaults, and facing left gives (-5,5).
        fallSpeed.x = DropHorizontalSpeed * (!right ? -1 : 1);
        fallSpeed.y = DropVerticalSpeed;
    }

    public void SetBoomEffectSpeed(Vector2 speed)
    {
        fallSpeed = speed;
    }

    public void SetInputPlayerHorizontalSpeed(float x)
    {
        inputX = x;
    }

    public void Jump()
    {
        isInputJump = true;

        // Pressing jump while carried raises an event with this object's instance ID so that the
        // holder can clear its pick-up state.
        if(IsBeCatch)
        {
            EventCenter.Broadcast(EGameEvent.Pick_ClearOwnerChildStatus, gameObject.GetInstanceID());
        }
    }

    public void InitColliderState(UnitColliderState2D coll)
    {
        _colState2D = coll;
    }

    public void InitItemType(ItemType type)
    {
        itemType = type;
    }

    public void SetHorizontalSpeed(float Speed)
    {
        horizontalSpeed = Speed;
    }

    public float GetDefualtHorizontalSpeed()
    {
        return defaultSpeed;
    }
    public Collider2D getCollider2D()
    {
        return mCollider2D;
    }

    public void setCollider2DDir(int x, int y)
    {
        mColliderOffsetDir.x = x;
        mColliderOffsetDir.y = y;
    }


    #endregion

}
