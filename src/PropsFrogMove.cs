/*
 * Drives a frog pickup that hops by itself. On the host, updateMove counts time spent on the
 * ground and, after 0.9 s, launches the frog with mFrogSpeed toward its facing, sending frogJump
 * messages for each take-off and landing. Peers receive those as a per-unit event in
 * syncFrogJumpData and replay the same leg animation and speed, while syncData flips facing from
 * the sign of the synced fall speed. Facing is kept in step across mPropsFrog,
 * mUnitControl.DefaultDir, the first two child transforms and the collider direction. Growth is
 * gradual: scale() only raises a target that ScaleAnimation approaches on each update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenteDor;
using FenteDor.Net;
using FenteDor.Unit.Props;
using FenteDor.Unit;


public class PropsFrogMove : UnitMoveCommon
{
    //移动速度
    private Vector2 mFrogSpeed = new Vector2(3, 5);
    
    //道具控制类
    private PropsFrog mPropsFrog;
    //身体青蛙动画
    private Animator mBodyAnimation;
    //腿部青蛙动画
    private Animator mLegAnimation;
    
    //前一次碰撞的cell
    private Vector2 curColPos;
    //时间
    private float mTime = 0;
    //是否正在播放着
    private bool mPlayingAnimation;
    //是否被抓
    private bool mIsBeCatch = false;
    //是否被扔了
    private bool mIsBeThrow = false;
    //控制卡住
    private bool mIsBeStuck = false;
    //是否跳了
    private bool mJumped = false;
    //是否在地上
    private bool mIsGround = false;
    //是否第一次下地
    private bool mIsFristGround = false;
    //是否第一次开始
    private bool mIsFristStart = false;
    //道具的比例
    private float mCruLocalScale = 0;
    //体积增加的速度
    [SerializeField, Tooltip("体积增加的速度")]
    private float mScaleSpeed = 0.03f;

    /// <summary>
    /// Caches the leg Animator under Render/leg. ChangeSpriteRender later points this field at
    /// Render/leg_2, so leg state calls must go through the field rather than a fresh lookup.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        mLegAnimation = this.transform.Find("Render/leg").GetComponent<Animator>();
        mPropsFrog = transform.GetComponent<PropsFrog>();
    }

    void Start()
    {
        // Event registration and the random starting direction happen in waitFrame at the end of
        // the first frame, not here.
        StartCoroutine(waitFrame());
    }
    /// <summary>
    /// 等一帧加载
    /// </summary>
    /// <returns></returns>
    IEnumerator waitFrame()
    {
        yield return new WaitForEndOfFrame();
        // The event name includes mUnitControl.identify, so each frog only receives jump messages
        // for itself. OnDestroy must unregister with the same formatted name.
        Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.PropsFrogJumpEvent, mUnitControl.identify), syncFrogJumpData);
        CanRevertVertical = false;
        // The starting x scale becomes the growth target, so ScaleAnimation does nothing until
        // scale() raises it above the actual scale.
        mCruLocalScale = base.transform.localScale.x;
        if (Singleton<CustomSteamClient>.Instance.isHost())
        {
            // Range with int arguments excludes the upper bound, so dir is -1 or 0. A value of 0
            // calls customDirection(true), which faces the frog left, and -1 faces it right.
            float dir = UnityEngine.Random.Range(-1, 1);
            customDirection(dir >= 0 ? true : false);
        }
    }

    void OnDestroy()
    {
        Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.PropsFrogJumpEvent, mUnitControl.identify), syncFrogJumpData);
    }

    /// <summary>
    /// Applies a received FrogJump message. Jump true replays the take-off: sound, jump leg state,
    /// and mFrogSpeed with x negated when facing left. False replays the landing and keeps only the
    /// current vertical fall speed.
    /// </summary>
    private void syncFrogJumpData(EventBase eb)
    {
        FrogJump _data = eb.eventValue as FrogJump;
        if (_data.Jump == true)
        {
            mUnitControl.playAudio(PropsAudioType.Snd_frog_jump);
            mLegAnimation.SetBool("isGround", false);
            mLegAnimation.SetBool("isSetBoom", false);
            mLegAnimation.SetBool("isJump", true);
            if (mUnitControl.getDirection() == Direction.Left)
            {
                SetBoomEffectSpeed(new Vector2(-mFrogSpeed.x, mFrogSpeed.y));
            }
            else if (mUnitControl.getDirection() == Direction.Right)
            {
                SetBoomEffectSpeed(mFrogSpeed);
            }
        }
        else
        {
            mLegAnimation.SetBool("isGround", true);
            mLegAnimation.SetBool("isJump", false);
            mLegAnimation.SetBool("isSetBoom", false);
            // Zero horizontal speed stops sideways motion after landing, while the vertical part
            // from getFallSpeed is kept.
            SetBoomEffectSpeed(new Vector2(0, getFallSpeed().y));
        }
    }
    /// <summary>
    /// 收到同步的数据做的改变
    /// </summary>
    /// <param name="data"></param>
    public override void syncData(PropsSyncEvent data)
    {
        // While carried, the base sync still applies, but facing is left to updateMove, which
        // follows the carrier.
        base.syncData(data);
        if (IsBeCatch == true)
            return;
        // A positive synced x speed while facing left means the frog now moves right. The two
        // sprite children are rotated 180 degrees and their local x is negated, for example -0.35
        // becomes 0.35, the offset ChangeDirection uses for a right-facing frog.
        if (data.FallSpeed.X > 0 && mPropsFrog.getDirection() == Direction.Left)
        {
            mPropsFrog.ChangeDirection(true);
            mUnitControl.DefaultDir = Direction.Right;
            Vector3 mPos = this.transform.GetChild(0).transform.localPosition;
            this.transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
            this.transform.GetChild(0).transform.localPosition = new Vector3(-mPos.x, mPos.y, 0);
            this.transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
            this.transform.GetChild(1).transform.localPosition = new Vector3(-mPos.x, mPos.y, 0);
            // Child 2 is not mirrored; it gets a fixed offset per facing: x 0 when facing right
            // and -0.65 when facing left.
            this.transform.GetChild(2).transform.localPosition = new Vector3(0, 0.2f, 0);
            mUnitControl.updateRenderPos();
            setCollider2DDir(-1);
        }
        else if (data.FallSpeed.X < 0 && mPropsFrog.getDirection() == Direction.Right)
        {
            mPropsFrog.ChangeDirection(false);
            mUnitControl.DefaultDir = Direction.Left;
            Vector3 mPos = this.transform.GetChild(0).transform.localPosition;
            this.transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            this.transform.GetChild(0).transform.localPosition = new Vector3(-mPos.x, mPos.y, 0);
            this.transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
            this.transform.GetChild(1).transform.localPosition = new Vector3(-mPos.x, mPos.y, 0);
            this.transform.GetChild(2).transform.localPosition = new Vector3(-0.65f, 0.2f, 0);
            mUnitControl.updateRenderPos();
            setCollider2DDir(1);
        }
        else if(mPropsFrog.getDirection() == Direction.Right)
        {
          customDirection(false);
        }
        else
        {
          customDirection(true);
        }
    }

    public override void updateMove()
    {
        base.updateMove();
        ScaleAnimation();
        // A carried frog idles and copies the carrier's facing. UnitMoveCharacter is searched
        // among the parents, so a frog with no such parent keeps its facing.
        if (IsBeCatch)
        {
            mLegAnimation.SetBool("isIdle", true);
            UnitMoveCharacter mRobot = GetComponentInParent<UnitMoveCharacter>();
            if (mRobot != null)
            {
                this.ChangeDirectionWithCharacter(mRobot.CharacterDicteration);
            }
        }
        else if (Singleton<CustomSteamClient>.Instance.isHost())
        {
            mLegAnimation.SetBool("isIdle", false);
            if (!IsStuck)
            {
                this.ChangeDirection();
            }
        }

        if (Singleton<CustomSteamClient>.Instance.isHost())
        {
            // Hop cycle, host only. mIsFristGround is set while airborne and cleared on the first
            // grounded update, which sends the landing message, resets the timer and zeroes
            // horizontal speed.
            if (IsGround && !IsStuck)
            {
                if (mIsFristGround)
                {
                    if (mJumped)
                    {
                        mJumped = false;
                    }
                    Singleton<CustomSteamClient>.Instance.frogJump(mUnitControl.identify,false);
                    mLegAnimation.SetBool("isGround", true);
                    mLegAnimation.SetBool("isJump", false);
                    mLegAnimation.SetBool("isSetBoom", false);
                    mIsFristGround = false;
                    mTime = 0;
                    SetBoomEffectSpeed(new Vector2(0, getFallSpeed().y));
                }
                // Example: at 60 frames per second the timer passes 0.9 after about 55 grounded
                // updates. The jump message is then sent and the speed set, and the timer restarts
                // at the next landing.
                mTime += Time.deltaTime;
                if (mTime > 0.9f)
                {
                        Singleton<CustomSteamClient>.Instance.frogJump(mUnitControl.identify, true);
                    mTime = 0;
                    mUnitControl.playAudio(PropsAudioType.Snd_frog_jump);
                    mLegAnimation.SetBool("isGround", false);
                    mLegAnimation.SetBool("isSetBoom", false);
                    mLegAnimation.SetBool("isJump", true);
                    // With mJumped true, and mIsFristGround already cleared, the
                    // SetBoomEffectSpeed call below does not switch the legs to isSetBoom for the
                    // frog's own hop.
                    mJumped = true;
                    if (mUnitControl.getDirection() == Direction.Left)
                    {
                        SetBoomEffectSpeed(new Vector2(-mFrogSpeed.x, mFrogSpeed.y));
                    }
                    else if (mUnitControl.getDirection() == Direction.Right)
                    {
                        SetBoomEffectSpeed(mFrogSpeed);
                    }
                }
            }
            else
            {
                mIsFristGround = true;
            }
        }
        // Stuck overrides the leg state set above, on every peer, so a stuck frog shows idle
        // instead of jumping.
        if (IsStuck)
        {
            mLegAnimation.SetBool("isIdle", true);
            mLegAnimation.SetBool("isJump", false);
            mLegAnimation.SetBool("isSetBoom", false);
        }
    }

    /// <summary>
    /// Serves both outside impulses and the frog's own hops. The isSetBoom leg state is shown only
    /// for an impulse while airborne, before any hop, and not carried. mIsFristGround is only set
    /// true on the host, so on other peers this branch does not run.
    /// </summary>
    public override void SetBoomEffectSpeed(Vector2 speed)
    {
        if (mJumped == false && mIsFristGround == true && IsBeCatch == false)
        {
            mLegAnimation.SetBool("isIdle",false);
            mLegAnimation.SetBool("isSetBoom", true);
        }
        mIsBeThrow = true;
        base.SetBoomEffectSpeed(speed);
    }

    /// <summary>
    /// Switches the legs to isSetBoom before base.BeThrow applies the throw.
    /// </summary>
    public override void BeThrow(bool right)
    {
        mLegAnimation.SetBool("isIdle", false);
        mLegAnimation.SetBool("isSetBoom", true);
        base.BeThrow(right);
    }

    /// <summary>
    /// Host wall turn. Touching a wall on the left turns the frog right: children rotated 180,
    /// local x 0.35, collider direction -1. Touching on the right turns it left with the opposite
    /// values. Left wins when both flags are set.
    /// </summary>
    private void ChangeDirection()
    {
        if (IsColliderLeft == true)
        {
            mPropsFrog.ChangeDirection(true);
            mUnitControl.DefaultDir = Direction.Right;
            this.transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
            this.transform.GetChild(0).transform.localPosition = new Vector3(0.35f, 0.2f, 0);
            this.transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
            this.transform.GetChild(1).transform.localPosition = new Vector3(0.35f, 0.2f, 0);
            mUnitControl.updateRenderPos();
            setCollider2DDir(-1);
        }
        else if (IsColliderRight == true)
        {
            mPropsFrog.ChangeDirection(false);
            mUnitControl.DefaultDir = Direction.Left;
            Vector3 mPos = this.transform.GetChild(0).transform.localPosition;
            this.transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            this.transform.GetChild(0).transform.localPosition = new Vector3(-0.35f, 0.2f, 0);
            this.transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
            this.transform.GetChild(1).transform.localPosition = new Vector3(-0.35f, 0.2f, 0);
            mUnitControl.updateRenderPos();
            setCollider2DDir(1);
        }
    }

    /// <summary>
    /// Follows the carrier. It acts only when the requested side differs from the current facing,
    /// snaps the frog's local position to mUnitControl.GetOffset(), and mirrors the two children by
    /// negating their local x.
    /// </summary>
    private void ChangeDirectionWithCharacter(bool isright)
    {
        if (isright == true && mPropsFrog.getDirection() == Direction.Left)
        {
            mPropsFrog.ChangeDirection(true);
            mUnitControl.DefaultDir = Direction.Right;
            transform.localPosition = new Vector3(mUnitControl.GetOffset().x, mUnitControl.GetOffset().y, 0);
            Vector3 mPos = this.transform.GetChild(0).transform.localPosition;
            this.transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
            this.transform.GetChild(0).transform.localPosition = new Vector3(-mPos.x, mPos.y, 0);
            this.transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
            this.transform.GetChild(1).transform.localPosition = new Vector3(-mPos.x, mPos.y, 0);
            mUnitControl.updateRenderPos();
            setCollider2DDir(-1);
        }
        if (isright == false && mPropsFrog.getDirection() == Direction.Right)
        {
            mPropsFrog.ChangeDirection(false);
            mUnitControl.DefaultDir = Direction.Left;
            transform.localPosition = new Vector3(mUnitControl.GetOffset().x, mUnitControl.GetOffset().y, 0);
            Vector3 mPos = this.transform.GetChild(0).transform.localPosition;
            this.transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            this.transform.GetChild(0).transform.localPosition = new Vector3(-mPos.x, mPos.y, 0);
            this.transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
            this.transform.GetChild(1).transform.localPosition = new Vector3(-mPos.x, mPos.y, 0);
            mUnitControl.updateRenderPos();
            setCollider2DDir(1);
        }
    }

    /// <summary>
    /// Sets facing with fixed offsets. True faces left (x -0.35, collider 1); false faces right (x
    /// 0.35, collider -1).
    /// </summary>
    private void customDirection(bool isRight)
    {
        if (isRight == true)
        {
            mPropsFrog.ChangeDirection(false);
            mUnitControl.DefaultDir = Direction.Left;
            Vector3 mPos = this.transform.GetChild(0).transform.localPosition;
            this.transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            this.transform.GetChild(0).transform.localPosition = new Vector3(-0.35f, 0.2f, 0);
            this.transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
            this.transform.GetChild(1).transform.localPosition = new Vector3(-0.35f, 0.2f, 0);
            mUnitControl.updateRenderPos();
            setCollider2DDir(1);
        }
        else
        {
            mPropsFrog.ChangeDirection(true);
            mUnitControl.DefaultDir = Direction.Right;
            this.transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
            this.transform.GetChild(0).transform.localPosition = new Vector3(0.35f, 0.2f, 0);
            this.transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
            this.transform.GetChild(1).transform.localPosition = new Vector3(0.35f, 0.2f, 0);
            mUnitControl.updateRenderPos();
            setCollider2DDir(-1);
        }
    }
    /// <summary>
    /// 播放身体动画
    /// </summary>
    /// <param name="isPlaye">如果是被抓就播放，否则不播放</param>
    /// 
    public void PlayeBodyAnimation(bool isPlaye)
    {
    }

    /// <summary>
    /// 获取与当地图块交互的地块
    /// </summary>
    /// <returns>当前交互的世界坐标</returns>
    public Vector2 GetColPos()
    {
        return curColPos;
    }

    /// <summary>
    /// 设置青蛙跳到空中的速度
    /// </summary>
    public void SetJumpEffect(Vector2 effect)
    {
        mFrogSpeed = effect;
    }
    
    /// <summary>
    /// 体积增大的时候播放动画
    /// </summary>
    private void ScaleAnimation()
    {
        Vector3 _LocalScale = this.transform.localScale;
        // Runs only while the actual x scale is below the target. Each such update passes
        // mScaleSpeed to base.scale, refreshes the sprite set and, unless carried, calls
        // DetentStuck after the size change.
        if (_LocalScale.x < mCruLocalScale)
        {
            float xScale = 0;
            xScale = this.transform.localScale.x;
            xScale += mScaleSpeed;
            if (xScale > mCruLocalScale)
            {
                xScale = mCruLocalScale;
            }
            float cruSize = 0;
            cruSize = mCollider2D.bounds.size.y;
            base.scale(mScaleSpeed, mScaleSpeed);
            Vector3 mNextPos = this.transform.position;
            ChangeSpriteRender();
            if (IsBeCatch == false)
            {
                DetentStuck();
            }
        }
    }

    /// <summary>
    /// Records a larger target instead of scaling at once. A smaller value is ignored, so the
    /// target only grows. Example: with target 1, scale(1.5) sets 1.5, and ScaleAnimation keeps
    /// running while the actual scale is below 1.5.
    /// </summary>
    public override void scale(float x, float y)
    {
        if (x < mCruLocalScale)
            return;
        mCruLocalScale = x;
    }

    public void ChangeSpriteRender()
    {
        // Swaps to the large sprite set once the x scale reaches 2, guarded by
        // mPropsFrog.SpriteChange(false) returning false. After SpriteChange(true), the leg
        // Animator field points at leg_2 so later leg state calls drive the visible legs.
        if (transform.localScale.x >= 2 && mPropsFrog.SpriteChange(false) == false)
        {
            mPropsFrog.SpriteChange(true);
            this.transform.Find("Render/body").transform.GetChild(0).gameObject.SetActive(false);
            this.transform.Find("Render/body").transform.GetChild(9).gameObject.SetActive(true);
            this.transform.Find("Render/leg").gameObject.SetActive(false);
            this.transform.Find("Render/leg_2").gameObject.SetActive(true);
            mLegAnimation = this.transform.Find("Render/leg_2").GetComponent<Animator>();
            transform.GetChild(2).transform.localPosition = new Vector3(0, 0.4f, 0);
        }
    }
  
}
