/*
 * Moves a dice and settles its shared roll. On a throw the host picks a result from 1 to 10 and
 * sends it; other clients get it through an event listener. The roll animation plays until the
 * dice lands, is caught or gets stuck. Stopping shows the sprite for the result, plays a wave and
 * a sound, and passes the result to PropsDice. While held, the dice sends lightning at every timed
 * bomb each mFlashTime seconds.
 */
using FenteDor;
using FenteDor.Net;
using FenteDor.Unit;
using FenteDor.Unit.Props;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropsDiceMove : UnitMoveCommon
{

    Animator mAnimator;
    /// <summary>
    /// Indexed as 10 - mResult, so at least ten sprites must load from this path.
    /// </summary>
    Sprite[] sprites;
    /// <summary>
    /// True while the roll animation runs; Stop does nothing unless it is set.
    /// </summary>
    bool mPlayed = false;
    bool mBeThrowed = false;
    PropsDice mPropsDice;

    /// <summary>
    /// 非主机位置上接受到的结果
    /// </summary>
    int mResult = 5;


    [SerializeField]
    float mFlashTime = 0.5f;

    /// <summary>
    /// 闪电时间
    /// </summary>
    float mTime = 0;
    Transform mAnimationPoint;

    protected override void Awake()
    {
        base.Awake();
        mAnimator = transform.Find("Render/body").GetComponent<Animator>();
        sprites = Resources.LoadAll<Sprite>("Sprites/Dice/Dice");
        mPropsDice = transform.GetComponent<PropsDice>();
    }

    void Start()
    {
        StartCoroutine(waitFrame());
    }


    IEnumerator waitFrame()
    {
        // Registers at the end of the first frame. The event name includes this item's identify,
        // so each dice hears only its own results.
        yield return new WaitForEndOfFrame();
        Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.DiceResultEvent, mUnitControl.identify), DiceResultEvent);
    }



    private void OnDestroy()
    {
        // Unregisters the same formatted name that waitFrame registered.
        Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.DiceResultEvent, mUnitControl.identify), DiceResultEvent);
    }


    public override void syncData(PropsSyncEvent data)
    {
        base.syncData(data);
    }


    public override void updateMove()
    {
        base.updateMove();
        // Landing, being caught and getting stuck each stop a running roll; Stop ignores repeat
        // calls.
        if (IsGround)
        {
            InGround();
        }
        if (IsBeCatch)
        {
            if (mPlayed)
            {
                Stop();
            }
            mBeThrowed = false;
            // Runs on each held frame, so lightning repeats for as long as the dice is held.
            FlashAnimation();
        }
        if (IsStuck)
        {
            Stop();
        }
    }



    public override void BeThrow(bool right)
    {
        base.BeThrow(right);
        //选定的玩家
        if (Singleton<CustomSteamClient>.Instance.isHost())
        {
            // Unity's integer Random.Range excludes the upper bound, so the result is 1 to 10.
            mResult = Random.Range(1, 11);
            Singleton<CustomSteamClient>.Instance.diceResult(mUnitControl.identify, true, mResult);
        }
        // Runs on every client; a non-host rolls the animation while it waits for the host's
        // result.
        Play();
    }

    private void InGround()
    {
        if (mPlayed)
        {
            Stop();
        }
    }

    private void Play()
    {
        mAnimator.enabled = true;
        mPlayed = true;
    }

    private void Stop()
    {
        if (!mPlayed)
        {
            return;
        }
        //停止后自动选择显示的图片
        transform.Find("Render/body").GetComponent<SpriteRenderer>().sprite = sprites[10 - mResult];
        mAnimator.enabled = false;
        mPlayed = false;
        mBeThrowed = false;

        Vector2 pos = new Vector2(this.transform.position.x, this.transform.position.y);
        Camera.main.GetComponent<ControllerWave>().PlayAnimation(pos);
        mUnitControl.playAudio(PropsAudioType.Snd_controller);
        mPropsDice.GetResult(mResult);

    }

    /// <summary>
    /// 闪电动画  在场上找物品
    /// </summary>
    private void FlashAnimation()
    {
        mTime += Time.deltaTime;

        // The first frame that takes mTime past mFlashTime fires one round and resets mTime to 0.
        if (mTime - mFlashTime > 0)
        {
            mTime = 0;
            List<GameObject> eatAbles = MonoSingleton<PropsInSceneDatabase>.Instance.getPropsList();
            for (int i = 0; i < eatAbles.Count; i++)
            {
                if (eatAbles[i] == null)
                {
                    continue;
                }
                PropsBase pb = eatAbles[i].transform.GetComponent<PropsBase>();
                // Only the three timer-bomb types are targeted, and each gets its own lightning
                // spawned at the dice and pointed at the bomb.
                if (pb.getCurType() == FenteDor.Level.PropsType.PT_TimerBoom || pb.getCurType() == FenteDor.Level.PropsType.PT_TimerBoomBig || pb.getCurType() == FenteDor.Level.PropsType.PT_TimerBoomSmall)
                {
                    GameObject flashPerfab = Instantiate(Resources.Load<GameObject>("Prefab/Props/FlashPrefab"));
                    flashPerfab.transform.position = this.transform.position;
                    Vector3 basePos = flashPerfab.transform.position;
                    Vector3 normalVec = (pb.transform.position - basePos).normalized;
                    flashPerfab.transform.up = normalVec;
                    // PropsFlashMove then homes the lightning onto this bomb.
                    flashPerfab.AddComponent<PropsFlashMove>().TargetPos = pb.transform;
                }
            }
        }
    }




    private void DiceResultEvent(EventBase data)
    {
        Debug.Log("非主机接受到来自房间的信息  也就是动画的播放");
        if (Singleton<CustomSteamClient>.Instance.isHost())
        {
            return;
        }
        // The host returned above, so only non-hosts take the result sent with the event.
        DiceResult dr = data.eventValue as DiceResult;
        mResult = dr.Result;

    }


}
