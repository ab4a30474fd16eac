/*
 * Steers a computer-controlled character. It chooses destinations, asks the A* Seeker for paths,
 * and turns each frame's progress along the current path into move, jump and pick input, which it
 * uploads with CustomSteamClient.uploadSyncInput for this character's player ID. init finds the
 * level's node root and calls findNext, which targets a node clear of a known blast, a random
 * other player, or a random node. OnPathComplete stores the returned path, or calls findNext again
 * when AIPathDetector flags it. Update shares path, currentWaypoint, reachedEndOfPath and
 * mTargetPlayer with these methods, and replans on a new danger, a stall or a landing.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using FenteDor.Level;
using FenteDor.Unit.Boom;
using FenteDor.Unit.Props;
using FenteDor.Unit.Character;
using FenteDor.Unit;
using FenteDor.Net;

namespace FenteDor.Unit.AI
{
    public class AstarAI : MonoBehaviour
    {
        /// <summary>
        /// Minimum time between two path-driven jumps. Because the timer resets to 1 on ground, the
        /// first jump after landing fires at once, while a second jump in the air needs this much
        /// more time.
        /// </summary>
        [SerializeField]
        [Tooltip("二段跳间隔时间")]
        private float mJumpGapTime = 0.5f;
        /// <summary>
        /// Length of the pick window. pickDetect tries to grab only while mPickDeltaTime is below
        /// this value; once it passes, the timer restarts and anything held is let go through a
        /// true pick flag.
        /// </summary>
        [SerializeField]
        [Tooltip("抓取最短间隔")]
        private float mPickGapTime = 0.5f;
        /// <summary>
        /// Chance of grabbing a moving prop on each roll in pickDetect; a roll above it declines
        /// the prop. Props at rest skip the roll.
        /// </summary>
        [SerializeField]
        [Tooltip("抓取概率")]
        private float mPickRate = 0.8f;
        /// <summary>
        /// Chance of grabbing another player on each roll. With 0.5, a roll of 0.7 declines and a
        /// roll of 0.3 grabs.
        /// </summary>
        [SerializeField]
        [Tooltip("抓取玩家概率")]
        private float mPickPlayerRate = 0.5f;

        /// <summary>
        /// Identity of the unit last let go, so a candidate with the same identity is not grabbed
        /// straight back. It is cleared each time the pick window ends.
        /// </summary>
        private string mLastPickIdentity = string.Empty;

        public Transform targetPosition;
        /// <summary>
        /// Last candidate the bot declined. While a candidate with the same identity stays in
        /// reach, mPickSameResetTime must pass 1.5 before another roll is made.
        /// </summary>
        private UnitControl mPickDetectUC;
        private float mPickSameResetTime;
        /// <summary>
        /// Time spent in the current pick window, compared with mPickGapTime.
        /// </summary>
        private float mPickDeltaTime;

        /// <summary>
        /// Moving unit that entered the trigger; the next pickDetect handles it and clears it.
        /// </summary>
        private UnitControl mMovingToMe;

        private CharacterBase mCharacterBase;
        private CharacterCatch mCharacerCatch;

        /// <summary>
        /// Player being chased. While it is set, updateTargetPlayer replans toward it every second;
        /// findNext and reaching the end of a path clear it.
        /// </summary>
        private CharacterBase mTargetPlayer;
        private float mTargetPlayerLocationTimeDelta;

        private Seeker mSeeker;

        public Path path;

        /// <summary>
        /// A waypoint counts as reached within this 2D distance. The jump height check in Update
        /// uses a literal of the same size.
        /// </summary>
        public float nextWaypointDistance = 0.24f;

        private int currentWaypoint = 0;

        public bool reachedEndOfPath;

        public float repathRate = 0.5f;

        private float lastRepath = float.NegativeInfinity;

        /// <summary>
        /// Node transform last chosen by findNext, used as the destination only when no player is
        /// being chased.
        /// </summary>
        private Transform mCurrentTarget;
        private int mInputX = 0;

        private bool mForceTowards;

        /// <summary>
        /// Starts at 1, above the default gap, so the first path jump is not delayed.
        /// </summary>
        private float mLastJumpTime = 1;

        /// <summary>
        /// Ground state from the previous frame, used to detect the frame the bot lands.
        /// </summary>
        private bool mLastIsGround;

        /// <summary>
        /// mStop and mStopLastTime measure how long the horizontal velocity has been exactly zero.
        /// </summary>
        private bool mStop;

        private float mStopLastTime;

        /// <summary>
        /// Object carrying this bot, recorded while it is caught so pickDetect can decline that
        /// player when it comes within reach.
        /// </summary>
        private GameObject mBeChatchParent;

        /// <summary>
        /// Identifier of the danger being fled, as returned by AIPathDetector.checkDangerous, or
        /// null. findNext steers away from it, OnPathComplete passes it to the detector, and
        /// reaching a path's end clears it.
        /// </summary>
        private string mInDangerousWhenFinding;

        private AIPathDetector mDectector;

        private bool mAIEnabled;

        /// <summary>
        /// Parent of the destination node transforms. It stays null until init runs in GS_Game, and
        /// while it is null findNext does nothing.
        /// </summary>
        private Transform mNodeRoot;

        /// <summary>
        /// Index of the child of mNodeRoot used as the destination.
        /// </summary>
        private int mCurrentTargetNodeIndex;

        /// <summary>
        /// The Seeker and AIPathDetector are read from this GameObject; CharacterBase and
        /// CharacterCatch are read from it or a parent.
        /// </summary>
        void Start()
        {
            mSeeker = GetComponent<Seeker>();
            mDectector = GetComponent<AIPathDetector>();
            mCharacterBase = GetComponentInParent<CharacterBase>();
            mCharacerCatch = GetComponentInParent<CharacterCatch>();
        }

        /// <summary>
        /// Update does nothing until this runs. Outside GS_Game it enables Update but sets no node
        /// root, so no destination is ever planned.
        /// </summary>
        public void init()
        {
            mAIEnabled = true;
            if (CustomSteamClient.Instance.gameState == GameState.GS_Game)
            {
                mNodeRoot = AstarPath.active.transform.Find("Root");
                findNext();
            }
        }

        /// <summary>
        /// Callback for Seeker.StartPath. Claim keeps the pooled path from being recycled while it
        /// is stored. A path the detector flags is dropped and a new destination is chosen, and an
        /// accepted path restarts waypoint following at index 0. A failed path is released and path
        /// stays null, since every caller clears it before starting a search.
        /// </summary>
        public void OnPathComplete(Path p)
        {
            p.Claim(this);
            if (!p.error)
            {
                if (mDectector.checkDangerous(p, mInDangerousWhenFinding))
                {
                    p.Release(this);
                    findNext();
                    return;
                }
                path = p;
                currentWaypoint = 0;
            }
            else
            {
                p.Release(this);
            }

        }

        void Update()
        {
            if (!mAIEnabled)
            {
                return;
            }

            if (mCharacterBase.isDead)
            {
                return;
            }

            updateTargetPlayer();
            // Exactly zero horizontal velocity counts as stopped, and the stall timer starts over
            // whenever the bot moves again.
            if (mCharacterBase.mUnitCont.mUnitMovebase.Velocity.x == 0)
            {
                if (!mStop)
                {
                    mStop = true;
                    mStopLastTime = 0;
                }
                mStopLastTime += Time.deltaTime;
                string dangerID = mDectector.checkDangerous();
                // Operator precedence makes this test (a non-null danger different from the one
                // already fled) OR (stopped for 0.5 s or more). Either case records the id, which
                // may be null, and picks a new destination; no input is sent this frame.
                if (dangerID != null && !dangerID.Equals(mInDangerousWhenFinding) || mStopLastTime - 0.5f >= 0)
                {
                    mInDangerousWhenFinding = dangerID;
                    mStopLastTime = 0;
                    findNext();
                    return;
                }

            }
            else
            {
                mStop = false;
            }

            // pickDetect runs first because it can overwrite mInputX to face an incoming unit, and
            // the mid-air turn check below compares against that value.
            bool pick = pickDetect();

            int inputX = 0;

            bool jump = false;

            List<PropsType> types = new List<PropsType>();
            types.Add(PropsType.PT_Leaf);

            // While a leaf is held, 99.5% of frames (roll of at least 0.005) send a standing-still
            // input with pick cleared and skip all movement. The other 0.5% set pick so the leaf
            // is let go.
            if (catchSpecifiedItem(types))
            {
                float rate = Random.Range(0.0f, 1.0f);
                if (rate >= 0.005f)
                {
                    pick = false;
                    CustomSteamClient.Instance.uploadSyncInput(mCharacterBase.mPlayerID, inputX, jump, pick, 0);
                    return;
                }
                else
                {
                    pick = true;
                }
            }
            types.Clear();
            types.Add(PropsType.PT_Shiled);
            types.Add(PropsType.PT_Frog);
            types.Add(PropsType.PT_Magnet);

            // Shield, frog and magnet use the same odds but only change the pick flag; the bot
            // keeps moving.
            if (catchSpecifiedItem(types))
            {
                float rate = Random.Range(0.0f, 1.0f);
                if (rate >= 0.005f)
                {
                    pick = false;
                }
                else
                {
                    pick = true;
                }
            }

            bool ground = mCharacterBase.mUnitCont.mUnitMovebase.IsGround;
            // On the frame the bot lands, if the public targetPosition is set and the Seeker is
            // idle, replan toward it.
            if (targetPosition != null && mSeeker.IsDone())
            {
                if (ground && !mLastIsGround)
                {
                    path = null;
                    mSeeker.StartPath(transform.position, targetPosition.position, OnPathComplete);
                    reachedEndOfPath = false;
                }


            }
            mLastIsGround = ground;

            // While stuck or being carried, jump on about 5% of frames (roll of at most 0.05).
            if (mCharacterBase.mUnitCont.mUnitMovebase.IsStuck || mCharacterBase.mUnitCont.IsBeCatch)
            {
                float rate = Random.Range(0.0f, 1.0f);
                if (rate - 0.05f > 0)
                {
                    jump = false;
                }
                else { jump = true; }
            }

            // With the end reached or no path yet, only jump and pick are sent, with zero
            // horizontal input.
            if (reachedEndOfPath)
            {
                CustomSteamClient.Instance.uploadSyncInput(mCharacterBase.mPlayerID, inputX, jump, pick, 0);
                return;
            }
            if (path == null)
            {
                CustomSteamClient.Instance.uploadSyncInput(mCharacterBase.mPlayerID, inputX, jump, pick, 0);
                return;
            }
            // Resetting to 1 on ground lets the next path jump fire right after landing.
            if (ground)
            {
                mLastJumpTime = 1;
            }

            float distanceToWaypoint;
            // Skips every waypoint already within nextWaypointDistance in one frame, using 2D
            // distance so z is ignored. The last waypoint ends the path and the chase, so
            // updateTargetPlayer stops replanning.
            while (true)
            {
                distanceToWaypoint = Vector2.Distance(transform.position, path.vectorPath[currentWaypoint]);
                if (distanceToWaypoint < nextWaypointDistance)
                {
                    //检查是否有下一个路径点，有的话则寻址下一个
                    if (currentWaypoint + 1 < path.vectorPath.Count)
                    {
                        currentWaypoint++;

                    }
                    else
                    {
                        reachedEndOfPath = true;
                        mTargetPlayer = null;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            mLastJumpTime += Time.deltaTime;
            Vector3 dir;

            dir = path.vectorPath[currentWaypoint];
            // Jump when the waypoint is more than 0.24 above the bot and mJumpGapTime has passed.
            // For example, landing sets the timer to 1 so a jump fires at once, and a second jump
            // needs 0.5 s more in the air.
            if (dir.y - transform.position.y > 0.24f
                && mLastJumpTime - mJumpGapTime >= 0)
            {
                jump = true;
                mLastJumpTime = 0;
            }

            if (!reachedEndOfPath)
            {
                // Only the sign of the x difference is used; equal x gives zero.
                float valueInputX = dir.x - transform.position.x;
                if (valueInputX > 0)
                {
                    inputX = 1;
                }
                else if (valueInputX < 0)
                {
                    inputX = -1;
                }
                // Any change from last frame's value while airborne, including a change from 0,
                // becomes 0. That 0 is then stored in mInputX, so the bot drifts with no input
                // until it lands.
                if (mInputX != inputX && !ground)
                {
                    inputX = 0;
                }
                CustomSteamClient.Instance.uploadSyncInput(mCharacterBase.mPlayerID, inputX, jump, pick, 0);
                mInputX = inputX;

            }
            else
            {
                // The end was reached this frame, so the fled danger is cleared and the next
                // findNext does not route around it.
                CustomSteamClient.Instance.uploadSyncInput(mCharacterBase.mPlayerID, inputX, jump, pick, 0);
                mInDangerousWhenFinding = null;
            }
        }

        /// <summary>
        /// Returns this frame's pick input, checked in a set order. A held timer bomb near expiry
        /// is let go at once. A unit flying at the bot makes it turn toward it and let go of
        /// anything held. Otherwise the bot may grab a candidate inside the pick window, and it
        /// lets go of anything held when the window ends.
        /// </summary>
        bool pickDetect()
        {

            if (throwImmediately())
            {
                mPickDeltaTime = 0;
                // Remember the released unit so it is not grabbed straight back.
                UnitControl c = mCharacerCatch.getCatchedUnitControl();
                if (c != null)
                {
                    mLastPickIdentity = c.identify;
                }

                return true;
            }
            if (mCharacterBase.mUnitCont.IsBeCatch)
            {
                // Record the carrier while being caught so it can be declined when it comes within
                // reach.
                mBeChatchParent = mCharacterBase.mUnitCont.CatchParentObj;
            }
            if (mMovingToMe != null)
            {
                // mInputX becomes the direction toward the incoming unit when the bot faces away,
                // and stays 1 otherwise. Control then falls through to the window-end code below,
                // which lets go of anything held.
                float xdiff = mMovingToMe.transform.position.x - transform.position.x;
                bool bRight = mCharacterBase.mCharRenderState.IsFaceRight;
                mInputX = 1;
                if (xdiff > 0 && !bRight)
                {

                    mForceTowards = true;
                    mInputX = 1;
                }
                if (xdiff < 0 && bRight)
                {
                    mForceTowards = true;
                    mInputX = -1;
                }
                mMovingToMe = null;
            }
            else
            {
                mPickDeltaTime += Time.deltaTime;
                if (mPickDeltaTime - mPickGapTime < 0)
                {
                    if (!mCharacerCatch.IsCatch)
                    {
                        UnitControl uc = mCharacerCatch.canCatchUnitControl();
                        if (uc != null && !mLastPickIdentity.Equals(uc.identify))
                        {
                            // Player candidates are handled in turn. The former carrier is
                            // declined once and starts the 1.5 cooldown. A candidate declined
                            // earlier waits out that cooldown. After that, a roll above
                            // mPickPlayerRate declines again and restarts the cooldown: with 0.5,
                            // a roll of 0.62 declines and 0.31 grabs.
                            if (uc.itemType == ItemType.Player)
                            {
                                if (uc.gameObject.Equals(mBeChatchParent))
                                {
                                    mPickDetectUC = uc;
                                    mPickSameResetTime = 0;
                                    mBeChatchParent = null;
                                    return false;
                                }
                                else if (mPickDetectUC != null && mPickDetectUC.identify.Equals(uc.identify))
                                {
                                    mPickSameResetTime += Time.deltaTime;
                                    if (mPickSameResetTime - 1.5f <= 0)
                                    {
                                        return false;
                                    }
                                }
                                float rate = Random.Range(0.0f, 1.0f);
                                if (rate - mPickPlayerRate > 0)
                                {
                                    mPickDetectUC = uc;
                                    mPickSameResetTime = 0;
                                    return false;
                                }

                                mLastPickIdentity = string.Empty;
                                mPickDeltaTime = 0;
                                mPickDetectUC = null;
                                return true;
                            }
                            else
                            {
                                {
                                    // Props at rest are grabbed without a roll. Moving props get
                                    // the same cooldown and a roll against mPickRate, so with 0.8
                                    // about one roll in five declines.
                                    if (!uc.mUnitMovebase.Velocity.Equals(Vector3.zero))
                                    {
                                        if (mPickDetectUC != null && mPickDetectUC.identify.Equals(uc.identify))
                                        {
                                            mPickSameResetTime += Time.deltaTime;
                                            if (mPickSameResetTime - 1.5f <= 0)
                                            {
                                                return false;
                                            }
                                        }
                                        float rate = Random.Range(0.0f, 1.0f);
                                        if (rate - mPickRate > 0)
                                        {
                                            mPickDetectUC = uc;
                                            mPickSameResetTime = 0;
                                            return false;
                                        }
                                    }
                                    mLastPickIdentity = string.Empty;
                                    mPickDeltaTime = 0;
                                    mPickDetectUC = null;
                                    return true;
                                }
                            }
                        }
                    }
                    // No pick when something is already held, nothing is in reach, or the
                    // candidate is the unit just released.
                    return false;
                }
            }
            // The window is over, so it restarts and the last released unit may be grabbed again.
            // Anything held gets a true pick, so held items leave after about mPickGapTime unless
            // Update overrides the flag.
            mPickDeltaTime = 0;
            mLastPickIdentity = string.Empty;
            if (mCharacerCatch.IsCatch)
            {
                UnitControl c = mCharacerCatch.getCatchedUnitControl();
                if (c != null)
                {
                    mLastPickIdentity = c.identify;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses a destination and starts a path. If the Seeker is still busy, only mTargetPlayer
        /// and mCurrentTargetNodeIndex change and no search starts.
        /// </summary>
        void findNext()
        {
            if (mNodeRoot == null)
            {
                return;
            }
            mTargetPlayer = null;
            Vector3 targetPosition = Vector3.zero;
            if (mInDangerousWhenFinding != null)
            {
                // While fleeing, take the first node other than the current one that
                // BoomTime.containTarget reports outside the blast. For example, with current
                // index 3, nodes 0 to 2 inside and node 4 outside, the result is 4. If every node
                // is inside, the index stays the same.
                UnitControl uc = PropsInSceneDatabase.Instance.getUnitControlByID(mInDangerousWhenFinding);
                if (uc != null)
                {
                    PropsBase p = uc.GetComponent<PropsBase>();
                    BoomTime b = (BoomTime)p;
                    for (int i = 0; i < mNodeRoot.childCount; i++)
                    {
                        if (i == mCurrentTargetNodeIndex)
                        {
                            continue;
                        }
                        if (!b.containTarget(mNodeRoot.GetChild(i).position))
                        {
                            mCurrentTargetNodeIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // The danger is no longer in the database, so a random node is used instead.
                    randomTargetNode();


                }
            }
            else
            {
                // With no danger, 70% of rolls (at most 0.7) chase a random other player, aiming
                // at the graph node nearest to it when there is more than one player. Otherwise
                // the bot picks a random node.
                float rate = Random.Range(0.0f, 1.0f);
                if (rate - 0.7f <= 0)
                {
                    List<CharacterBase> players = GameRuleManager.Instance.getPlayers();
                    if (players.Count > 1)
                    {
                        mTargetPlayer = players[Random.Range(0, players.Count)];
                        // Re-roll until the chosen player is not this bot.
                        while (mTargetPlayer.Equals(mCharacterBase))
                        {
                            mTargetPlayer = players[Random.Range(0, players.Count)];
                        }

                        NNInfo n = AstarPath.active.GetNearest(mTargetPlayer.transform.position);
                        targetPosition = n.position;
                    }
                    else
                    {
                        randomTargetNode();
                    }

                }
                else
                {
                    randomTargetNode();
                }
            }


            // A node transform is read in every branch, even when a player is the target.
            Transform tran = mNodeRoot.GetChild(mCurrentTargetNodeIndex);

            if (mSeeker != null && mSeeker.IsDone())
            {
                reachedEndOfPath = false;
                path = null;
                mCurrentTarget = tran;
                if (mTargetPlayer != null)
                {
                    mSeeker.StartPath(transform.position, targetPosition, OnPathComplete);
                }
                else
                {
                    mSeeker.StartPath(transform.position, mCurrentTarget.position, OnPathComplete);
                }
            }
        }

        /// <summary>
        /// Once per second while chasing, replan toward the graph node nearest the target's current
        /// position. The timer still resets when the Seeker is busy and no search starts.
        /// </summary>
        void updateTargetPlayer()
        {
            if (mTargetPlayer == null)
            {
                return;
            }
            mTargetPlayerLocationTimeDelta += Time.deltaTime;
            if (mTargetPlayerLocationTimeDelta - 1f >= 0)
            {

                mTargetPlayerLocationTimeDelta = 0;
                NNInfo n = AstarPath.active.GetNearest(mTargetPlayer.transform.position);


                if (mSeeker != null && mSeeker.IsDone())
                {
                    reachedEndOfPath = false;
                    path = null;
                    mSeeker.StartPath(transform.position, n.position, OnPathComplete);
                }
            }
        }

        /// <summary>
        /// A layer 18 object whose parent UnitControl is moving is handed to pickDetect and also
        /// triggers a new destination.
        /// </summary>
        void OnTriggerEnter2D(Collider2D collision)
        {
            GameObject obj = collision.gameObject;
            if (obj.layer == GameDefine.layer_canPickUp)
            {
                UnitControl uc = obj.GetComponentInParent<UnitControl>();
                if (!uc.mUnitMovebase.Velocity.Equals(Vector3.zero))
                {
                    mMovingToMe = uc;
                    findNext();
                }
            }
        }

        /// <summary>
        /// True when the held unit is a prop whose current type is in types; false when nothing is
        /// held, a player is held, or types is empty.
        /// </summary>
        private bool catchSpecifiedItem(List<PropsType> types)
        {
            if (mCharacerCatch.IsCatch)
            {
                UnitControl uc = mCharacerCatch.getCatchedUnitControl();
                if (uc != null)
                {
                    if (uc.itemType == ItemType.Props)
                    {
                        PropsBase b = uc.GetComponent<PropsBase>();
                        PropsType curtype = b.getCurType();
                        for (int i = 0; i < types.Count; i++)
                        {
                            if (curtype == types[i])
                            {
                                return true;
                            }
                        }

                    }
                }
            }
            return false;
        }
        /// <summary>
        /// True when the held prop is one of the three timer bomb types and getLifeExistSecond()
        /// returns 3 or less. Any other held item gives false.
        /// </summary>
        private bool throwImmediately()
        {
            if (mCharacerCatch.IsCatch)
            {
                UnitControl uc = mCharacerCatch.getCatchedUnitControl();
                if (uc != null)
                {
                    if (uc.itemType == ItemType.Props)
                    {
                        PropsBase b = uc.GetComponent<PropsBase>();
                        PropsType curtype = b.getCurType();
                        switch (curtype)
                        {
                            case PropsType.PT_TimerBoom:
                            case PropsType.PT_TimerBoomBig:
                            case PropsType.PT_TimerBoomSmall:
                                {
                                    BoomTime t = (BoomTime)b;
                                    if (t.getLifeExistSecond() - 3 <= 0)
                                    {
                                        return true;
                                    }
                                }

                                break;

                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Index 0 is never chosen, because each range starts at 1 or 25 and the integer
        /// Random.Range excludes its upper bound. With more than 25 nodes, 40% of rolls (at least
        /// 0.6) choose from 25 up and the rest from 1 to 24. For example, with 40 nodes a roll of
        /// 0.7 gives 25 to 39.
        /// </summary>
        void randomTargetNode()
        {
            if (mNodeRoot.childCount > 25)
            {
                float rate = Random.Range(0.0f, 1.0f);
                if (rate - 0.6f >= 0)
                    mCurrentTargetNodeIndex = Random.Range(25, mNodeRoot.childCount);
                else
                    mCurrentTargetNodeIndex = Random.Range(1, 25);
            }
            else
            {
                mCurrentTargetNodeIndex = Random.Range(1, mNodeRoot.childCount);
            }
        }
    }
}
