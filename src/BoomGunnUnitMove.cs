/*
 * Wraps the rolling bomb across screen edges. While its BoomGungun is in the normal state, each
 * frame checks whether the bomb has rolled past x = ±10.5 in the direction it faces. If it has, a
 * one-second sequence blinks a marker prefab on the opposite side and then teleports the bomb
 * there. The mIsOver flag stops a second sequence from starting while one runs, and the bomb's
 * half of the screen picks the destination, so a bomb leaving low reappears high and one leaving
 * high reappears low.
 */
using FenteDor.Unit;
using FenteDor.Unit.Boom;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomGunnUnitMove : UnitMoveCommon
{
    private BoomGungun mBoomGun;
    /// <summary>
    /// True when no wrap sequence is running; cleared at its start and set again after the
    /// teleport.
    /// </summary>
    private bool mIsOver = true;
    protected override void Awake()
    {
        base.Awake();
        mBoomGun = transform.GetComponent<BoomGungun>();
    }

    public void ChangeCollider()
    {
        // Called once the bomb has switched to its polygon colliders so the mover's checks use the
        // new H shape, then calls DetentStuck against it.
        mCollider2D = transform.Find("Colliders/H").GetComponent<PolygonCollider2D>();
        DetentStuck();
    }

    private void Update()
    {
        switch (mBoomGun.boomState)
        {
            case Boom.BoomState.BS_Ready:
                break;
            case Boom.BoomState.BS_Normal:
                ChangePos();
                break;
        }
    }

    public void ChangeAttenuateX()
    {
        AttenuateX = 0;
    }

    public void ChangeRevertVertical()
    {
        CanRevertVertical = false;
    }

    private void ChangePos()
    {
        // Example: facing right, moving right, at local (10.6, -1), the first branch fires, a
        // marker appears at (-8.8, 3) and after about a second the bomb is placed at (-10.5,
        // 2.42). At y exactly 0 no branch applies.
        if (mBoomGun.ReturnDirection() && getFallSpeed().x > 0 && transform.localPosition.y < 0 && transform.localPosition.x >= 10.5f&&mIsOver)
        {
            StartCoroutine(watiTime(new Vector3(-8.8f, 3, 0), true, new Vector3(-10.5f, 2.42f, 0)));
        }
        else if (mBoomGun.ReturnDirection() && getFallSpeed().x > 0 && transform.localPosition.y > 0 && transform.localPosition.x >= 10.5f && mIsOver)
        {
            StartCoroutine(watiTime(new Vector3(-6.3f, -4.2f, 0), true, new Vector3(-10.5f, -4.79f, 0)));
        }
        else if (!mBoomGun.ReturnDirection() && getFallSpeed().x < 0 && transform.localPosition.y < 0 && transform.localPosition.x <= -10.5f && mIsOver)
        {
            StartCoroutine(watiTime(new Vector3(8.8f, 3, 0), false, new Vector3(10.5f, 2.42f, 0)));
        }
        else if (!mBoomGun.ReturnDirection() && getFallSpeed().x < 0 && transform.localPosition.y > 0 && transform.localPosition.x <= -10.5f && mIsOver)
        {
            StartCoroutine(watiTime(new Vector3(6.3f, -4.2f, 0), false, new Vector3(10.5f, -4.79f, 0)));
        }
    }

    private GameObject SetPrefab()
    {
        // Loads the marker prefab from Resources and parents it to the bomb's parent while keeping
        // its local transform.
        string path = "UI/Prefab/Flash/GungunBoomOpen";
        GameObject prefab = Instantiate(Resources.Load<GameObject>(path)) as GameObject;
        prefab.transform.SetParent(transform.parent, false);
        return prefab;
    }

    private IEnumerator watiTime(Vector3 pos, bool right,Vector3 endPos)
    {
        mIsOver = false;
        float time = 0;
        GameObject mPrefab = SetPrefab();
        mPrefab.transform.position = pos;
        if (right)
        {
            mPrefab.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            mPrefab.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        // Each pass shows and then hides the marker for 0.05 seconds each and adds 0.1 to time, so
        // the loop runs ten times, about one second, before the marker is destroyed.
        while (true)
        {
            mPrefab.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 100);
            mPrefab.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 100);
            yield return new WaitForSeconds(0.05f);
            mPrefab.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
            mPrefab.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
            yield return new WaitForSeconds(0.05f);
            time += 0.1f;
            if (time >= 1)
            {
                break;
            }
        }
        Destroy(mPrefab);
        // The world position is set straight to the end point once blinking is over.
        transform.position = endPos;
        mIsOver = true;
    }
}
