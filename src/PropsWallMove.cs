/*
 * Movement for the wall prop that reports landing, being stuck, being carried while playing, and
 * being thrown to PropsWall.
 */
using UnityEngine;
using FenteDor;
using FenteDor.Unit.Props;
using FenteDor.Unit;

public class PropsWallMove : UnitMoveCommon
{
    //墙的控制类
    private PropsWall mPropsWall;

	protected override void Awake()
	{
		base.Awake();
		mPropsWall = transform.GetComponent<PropsWall>();
	}

    public override void updateMove()
    {
        base.updateMove();
        // mPropsWall.IsGround can be called more than once in one update when several of these
        // conditions hold.
        if(IsGround == true)
        {
            mPropsWall.IsGround();
        }
        if(IsBeCatch == true && mPropsWall.IsPlay() == true)
        {
            mPropsWall.IsGround();
        }
        if(IsStuck == true)
        {
            mPropsWall.IsGround();
        }
    }

    public override void BeThrow(bool right)
    {
        base.BeThrow(right);
        mPropsWall.Bethrow();
    }
}
