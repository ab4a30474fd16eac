/*
 * Runs the frog's tongue attack, in which units entering the trigger start a nine-frame tongue
 * animation. Each frame's collider adds the units it overlaps to eatList, and those units are
 * pinned to the tongue tip until the last frame, when handleEat applies the results. waitEatList
 * only signals that something came in range and is cleared when the animation starts, while
 * eatList holds what the tongue has caught. The frames come from mSmallEatList or mBigEatList
 * depending on the frog's sprite size. Moving, damaging and destroying units happens only on the
 * host, but every client runs the animation.
 */
using System.Collections.Generic;
using FenteDor.Level;
using FenteDor.Net;
using FenteDor.Unit;
using FenteDor.Unit.Boom;
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;

/// <summary>
/// 青蛙探测器
/// </summary>
public class PropsFrogDector : MonoBehaviour
{
    [SerializeField] [Tooltip("舌头动画每帧时间")]
    private float mDurationTime = 0.02f;
    /// <summary>
    /// The frog's movement component is read to know whether the frog itself is being carried.
    /// </summary>
    private PropsFrogMove mUnitMove;
    private PropsFrog mFrog;
    private List<UnitControl> waitEatList = new List<UnitControl>();
    private List<UnitControl> eatList     = new List<UnitControl>();
    public  LayerMask         mDecetorLayerMask;
    /// <summary>
    /// Stays true while the tongue animation runs, and new arrivals cannot restart the animation
    /// until it ends.
    /// </summary>
    private bool              isDecetor;
    public  List<GameObject>  mSmallEatList;
    public  List<GameObject>  mBigEatList;
    /// <summary>
    /// Index into the nine tongue frames, 0 to 8, where frame 8 is the rest frame at which the
    /// animation starts and ends.
    /// </summary>
    private int               mCurrentFrameIndex;
    private float             mTime;
    /// <summary>
    /// Remembers the last sprite-size flag, so a change can switch between the small and big frame
    /// lists.
    /// </summary>
    private bool              mChange;

    private void Awake()
    {
        mUnitMove = transform.GetComponentInParent<PropsFrogMove>();
        mFrog = transform.GetComponentInParent<PropsFrog>();
    }

    private void Update()
    {
        if (!isDecetor && waitEatList.Count > 0)
        {
            isDecetor = true;
            // Starting at 8 makes the first step wrap to frame 0, so the tongue runs through
            // frames 0 to 7 and then stops back at 8.
            mCurrentFrameIndex = 8;
            waitEatList.Clear();
        }

        if (isDecetor)
        {
            if (mCurrentFrameIndex == 1)
            {
                // The eat sound is played on each Update while frame 1 is showing.
                transform.GetChild(0).GetComponent<AudioPlayer>().play(PropsAudioType.Snd_frog_eat);
            }

            mTime += Time.deltaTime;
            if (mFrog.SpriteChange(false) != mChange)
            {
                mChange = mFrog.SpriteChange(false);
                // When the frog changes size, the current frame of the small list is hidden so it
                // doesn't stay visible next to the other list's frames.
                mSmallEatList[mCurrentFrameIndex].SetActive(false);
            }

            var GOList = mChange == false ? mSmallEatList : mBigEatList;
            // The animation advances one frame every mDurationTime seconds, so with 0.02 a full
            // cycle of nine steps takes about 0.18 seconds.
            if (mTime - mDurationTime >= 0)
            {
                mTime      = 0;
                GOList[mCurrentFrameIndex].SetActive(false);
                mCurrentFrameIndex = (mCurrentFrameIndex + 1) % 9;
                GOList[mCurrentFrameIndex].SetActive(true);

                // Back at frame 8 the attack ends: the caught units are placed at the rest frame's
                // tip, the flag is cleared, and handleEat runs, skipping the pinning loop below
                // for this frame.
                if (mCurrentFrameIndex == 8)
                {
                    // 将吃到物品 统一处理
                    for (int i = 0; i < eatList.Count; i++)
                    {
                        if (eatList[i] != null && CustomSteamClient.Instance.isHost())
                        {
                            if (eatList[i].itemType == ItemType.Props && eatList[i].GetComponent<PropsBase>().getCurType() == PropsType.PT_Missile)
                            {
                                // Missiles sit 0.5 units above the tip and other units sit exactly
                                // on it, where the tip is the first child of the frame object.
                                Vector3 pos = GOList[mCurrentFrameIndex].transform.GetChild(0).transform.position;
                                eatList[i].transform.position = new Vector3(pos.x, pos.y + 0.5f, pos.z);
                            }
                            else if (mFrog.transform.GetComponent<UnitControl>() != eatList[i])
                            {
                                eatList[i].transform.position = GOList[mCurrentFrameIndex].transform.GetChild(0).transform.position;
                            }
                        }
                    }
                    isDecetor = false;
                    handleEat();
                    eatList.Clear();
                    return;
                }

                // Only frames 0 to 7 check for new catches.
                CheckDecetor(GOList[mCurrentFrameIndex]);
            }

            // On every Update, not just on frame steps, the host keeps the caught units on the
            // current frame's tip so they follow the tongue.
            for (int i = 0; i < eatList.Count; i++)
            {
                if(eatList[i] != null && CustomSteamClient.Instance.isHost())
                {
                    if (eatList[i].itemType == ItemType.Props && eatList[i].GetComponent<PropsBase>().getCurType() == PropsType.PT_Missile)
                    {
                        Vector3 pos = GOList[mCurrentFrameIndex].transform.GetChild(0).transform.position;
                        eatList[i].transform.position = new Vector3(pos.x, pos.y + 0.5f, pos.z);
                    }
                    else
                    {
                        eatList[i].transform.position = GOList[mCurrentFrameIndex].transform.GetChild(0).transform.position;

                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the outcome to each caught unit on the host, skipping null entries.
    /// </summary>
    private void handleEat()
    {
        for (int i = 0; i < eatList.Count; i++)
        {
            UnitControl unit = eatList[i];
            if (unit == null)
            {
                continue;
            }
            if (unit.itemType == ItemType.Player)
            {
                if (CustomSteamClient.Instance.isHost())
                {
                    CharacterBase characterBase = eatList[i].transform.GetComponent<CharacterBase>();
                    // If the frog is carried and the caught player is the CharacterBase found
                    // above this detector, that player is only released from the caught state and
                    // is not harmed.
                    if (mUnitMove.IsBeCatch && transform.GetComponentInParent<CharacterBase>() == characterBase)
                    {
                        eatList[i].setCatchStateWithNoCatch ( false ) ;
                    }
                    else
                    {
                        // 处理玩家抓取以及被抓取状态
                        CharacterCatch characterCatch = eatList[i].transform.GetComponent<CharacterCatch>();
                        // Before the damage, any grab the player has on another unit is broken,
                        // which frees both sides.
                        if (characterCatch.getCatchedUnitControl() != null)
                        {
                            characterCatch.getCatchedUnitControl().setCatchStateWithNoCatch ( false ) ;
                            eatList[i].setCatchStateWithNoCatch ( false ) ;
                        }

                        // The damage is credited to the frog's identify, and the frog's ChatMsg
                        // child records the victim's player ID.
                        characterBase.damageWithNoBody(        mFrog.GetComponent<UnitControl>().identify );
                        mFrog.transform.Find("ChatMsg").GetComponent<PropsFrogChatMessage>().registerEvent(characterBase.mPlayerID);
                    }
                }
            }
            else
            {
                if (CustomSteamClient.Instance.isHost())
                {
                    PropsBase propsBase = eatList[i].transform.GetComponent<PropsBase>();
                    if (propsBase != null)
                    {
                        float width = propsBase.transform.GetComponent<UnitMoveCommon>().getCollider2D().bounds.size.x;
                        float height = propsBase.transform.GetComponent<UnitMoveCommon>().getCollider2D().bounds.size.y;
                        // The prop's size is the mean of its collider's width and height, e.g. 1
                        // by 3 gives 2, and this size together with the prop type is passed to the
                        // frog's own scaling.
                        float distance = (width + height) / 2;
                        mFrog.ChangeSelfScale(propsBase.getCurType(), distance);
                        // The destroy is sent to the network before the local prop is destroyed.
                        CustomSteamClient.Instance.propsDestroy ( eatList [ i ].identify ) ;
                        propsBase.destroy();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests the given tongue frame's collider against mDecetorLayerMask and adds newly overlapped
    /// units to eatList. On the host it then marks every caught unit as held and moves it to that
    /// frame's tip.
    /// </summary>
    private void CheckDecetor(GameObject obj)
    {
        CheckChild();
        Collider2D collider = obj.transform.GetComponent<Collider2D>();
        // The buffer holds 5 results, so one frame check catches at most 5 colliders.
        Collider2D[] cols = new Collider2D[5];
        ContactFilter2D filter = new ContactFilter2D();
        filter.SetLayerMask(mDecetorLayerMask);
        int quantity = collider.OverlapCollider(filter, cols);
        if (quantity > 0)
        {
            List<UnitControl> unitControlList = new List<UnitControl>();
            for (int i = 0; i < cols.Length; i++)
            {
                if (cols[i] == null) continue;
                UnitControl col = cols[i].transform.GetComponentInParent<UnitControl>();
                // Keeps each unit only once and leaves out the frog itself and any unit already
                // caught.
                if (!unitControlList.Contains(col) && col != mFrog.transform.GetComponent<UnitControl>() && !eatList.Contains(col))
                {
                    unitControlList.Add(col);
                }
            }

            for (int i = 0; i < unitControlList.Count; i++)
            {
                if (unitControlList[i].IsBeCatch)
                {
                    UnitControl catchUnitControl = unitControlList[i].transform.parent.GetComponentInParent<UnitControl>();
                    if (catchUnitControl == null)
                        continue;
                    if (!unitControlList.Contains(catchUnitControl))
                    {
                        if (CustomSteamClient.Instance.isHost())
                        {
                            CustomSteamClient.Instance.cancelCatch(unitControlList[i].identify);
                            CharacterCatch characterCatch = catchUnitControl.transform.GetComponent<CharacterCatch>();
                            if (characterCatch != null)
                            {
                                characterCatch.cancelCatch();
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < unitControlList.Count; i++)
            {
                if (unitControlList[i] != null && !eatList.Contains(unitControlList[i]) && unitControlList[i] != mFrog.transform.GetComponent<UnitControl>())
                {
                    eatList.Add(unitControlList[i]);
                }
            }

            for (int i = 0; i < eatList.Count; i++)
            {
                if (eatList[i] != null && CustomSteamClient.Instance.isHost())
                {
                    // Puts the unit into a caught state with no catcher, so the tongue holds it
                    // rather than a player.
                    eatList[i].setCatchStateWithNoCatch(true);
                    if (eatList[i].itemType == ItemType.Props && eatList[i].GetComponent<PropsBase>() != null && eatList[i].GetComponent<PropsBase>().getCurType() == PropsType.PT_Missile)
                    {
                        Vector3 pos = obj.transform.GetChild(0).transform.position;
                        eatList[i].transform.position = new Vector3(pos.x, pos.y + 0.5f, pos.z);
                    }
                    else
                    {
                        eatList[i].transform.position = obj.transform.GetChild(0).transform.position;
                    }
                }
            }
        }
    }

    /// <summary>
    /// While the frog is being carried, the player above this detector is removed from eatList and
    /// released, so the frog does not eat whoever is holding it.
    /// </summary>
    private void CheckChild()
    {
        for (int i = 0; i < eatList.Count; i++)
        {
            if (eatList[i] == null)
            {
                continue;
            }
            if (!mUnitMove.IsBeCatch) continue;
            if (eatList[i].itemType == ItemType.Player && transform.GetComponentInParent<CharacterBase>() == eatList[i].transform.GetComponent<CharacterBase>())
            {
                eatList[i].setCatchStateWithNoCatch ( false ) ;
                eatList.RemoveAt(i);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        LayerMask layer = collider.gameObject.layer;
        Vector3 aa = collider.transform.position;
        // Ignores colliders whose layer bit is not set in mDecetorLayerMask.
        if ((mDecetorLayerMask.value & (1 << (int) layer)) == 0) return;
        UnitControl other = collider.transform.GetComponentInParent<UnitControl>();
        // Other frogs never trigger the tongue.
        if (other.itemType == ItemType.Props && other.transform.GetComponent<PropsBase>().getCurType() == PropsType.PT_Frog)
        {
            return;
        }
        if (!waitEatList.Contains(other) && !eatList.Contains(other))
        {
            waitEatList.Add(other);
        }
    }

    /// <summary>
    /// A unit that leaves range before the tongue starts no longer counts as waiting, but units
    /// already in eatList stay caught.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        UnitControl exitControl = other.transform.GetComponentInParent<UnitControl>();
        if (waitEatList.Contains(exitControl))
        {
            waitEatList.Remove(exitControl);
        }
    }
}
