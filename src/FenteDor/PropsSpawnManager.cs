/*
 * On the host, a frame timer picks weighted drop packages from the level data. Each package
 * becomes a list of BoomInfo messages whose ids, types, delays, positions and scales are encoded
 * as integers in hundredths, and the list is sent through the Steam client or the current
 * LogicGame. Every client, host included, spawns the items when the BoomCreate event arrives;
 * items with a positive delay wait in coroutines, and all are registered here and in
 * PropsInSceneDatabase. Handling BoomCreate also sets the wait before the next package, so the
 * host's timer takes a new interval only once that event arrives. startSpawnProps must run on each
 * client first, because the event handling reads mLevelData.
 */
namespace FenteDor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using FenteDor.Level;
    using FenteDor.Net;
    using FenteDor.Unit;
    using FenteDor.Unit.Boom;
    using UnityEngine;

    public class PropsSpawnManager : MonoBehaviour
    {
        private LevelPersistenceData mLevelData;
        private float mDelayTime;
        private float mDeltaTime;
        private bool mSpawning;
        private Transform mPropsRoot;
        /// <summary>
        /// Holds the types of the props this client has spawned and not yet seen destroyed, keyed
        /// by id string. getBoomPackageIndex checks it for excluded types.
        /// </summary>
        private Dictionary<string, PropsType> mPropsList = new Dictionary<string, PropsType>();
        private Dictionary<PropsType, GameObject> mPropsPrefabs = new Dictionary<PropsType, GameObject>();
        /// <summary>
        /// Holds the next id that generateProps hands out. It only grows, so ids stay unique for
        /// the lifetime of this component, even across clears.
        /// </summary>
        private ulong mPropsStartIndex = 1000;

        /// <summary>
        /// Maps each PropsType to a prefab loaded from Resources. createBoom indexes this map with
        /// the received type, so a type missing here throws KeyNotFoundException.
        /// </summary>
        void Start()
        {
            mPropsPrefabs.Add(PropsType.PT_TimerBoom, Resources.Load("Prefab/Boom/Boom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_King, Resources.Load("Prefab/Boom/KingBoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_Queen, Resources.Load("Prefab/Boom/QueenBoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_TouchBoom, Resources.Load("Prefab/Boom/TouchBoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_BigNuclearBoom, Resources.Load("Prefab/Boom/NuclearBoomBig") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_SmallNuclearBoom, Resources.Load("Prefab/Boom/NuclearBoomSmall") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_Missile, Resources.Load("Prefab/Boom/MissileBoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_TimerBoomBig, Resources.Load("Prefab/Boom/BigTimerBoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_TimerBoomSmall, Resources.Load("Prefab/Boom/SmallTimerBoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_Shiled, Resources.Load("Prefab/Props/Shiled") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_MushRoom, Resources.Load("Prefab/Props/MushRoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_Weight, Resources.Load("Prefab/Props/Weight") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_GungunBoom, Resources.Load("Prefab/Boom/GungunBoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_Magnet, Resources.Load("Prefab/Props/Magnet") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_Knuckles, Resources.Load("Prefab/Props/Knuckles") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_ContorlBoom, Resources.Load("Prefab/Boom/ControlBoom") as GameObject);
            mPropsPrefabs.Add(PropsType.PT_PropsControl, Resources.Load("Prefab/Props/ProPsControl") as GameObject);
        }

        void OnEnable()
        {
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.BoomCreateEvent, this.onBoomCreate);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.BoomDestroyEvent, this.onBoomDestroy);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.BoomClearEvent, this.onBoomClear);
        }

        void OnDisable()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.BoomCreateEvent, this.onBoomCreate);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.BoomDestroyEvent, this.onBoomDestroy);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.BoomClearEvent, this.onBoomClear);
            // Stopping the coroutines drops any delayed spawns still waiting.
            StopAllCoroutines();
        }

        /// <summary>
        /// Every client runs the clearing and the level lookup, and caculateRate runs before the
        /// host check. Only the host goes on to arm the timer. With clear set to false, existing
        /// props and their tracking survive.
        /// </summary>
        public void startSpawnProps(bool clear = true)
        {
            if (clear)
            {
                if (mPropsRoot != null)
                {
                    GameObject.Destroy(mPropsRoot.gameObject);
                }
                foreach (string id in mPropsList.Keys)
                {
                    PropsInSceneDatabase.Instance.remove(id);
                }
                mPropsList.Clear();
                StopAllCoroutines();
            }
            mLevelData = FindObjectOfType<LevelPersistenceData>();
            if (mLevelData == null)
            {
                return;
            }
            mLevelData.caculateRate();
            // This host test matches the one in Update: on Steam the Steam client decides,
            // otherwise the current logic state decides.
            if (ClientConfig.UseSteam)
            {
                if (!Singleton<CustomSteamClient>.Instance.isHost())
                {
                    return;
                }
            }
            else if (!((LogicGame)(object)Singleton<LogicManager>.Instance.getCurrent()).isHost)
            {
                return;
            }
            mDelayTime = mLevelData.firstSpawnBoomDelayTime;
            mDeltaTime = 0;
            mSpawning = true;
            if (ClientConfig.UseSteam)
            {
                // Seeds Unity's global Random with a value from the Steam client before any
                // package is drawn.
                Random.InitState(Singleton<CustomSteamClient>.Instance.getRandomSeed());
            }
        }

        public void stopSpawnProps()
        {
            // Also cancels delayed spawns that are already scheduled.
            mSpawning = false;
            StopAllCoroutines();
        }

        /// <summary>
        /// Also empties PropsInSceneDatabase. onBoomClear does the same work in response to an
        /// event.
        /// </summary>
        public void clearBoom()
        {
            mSpawning = false;
            StopAllCoroutines();
            if (mPropsRoot != null)
            {
                GameObject.Destroy(mPropsRoot.gameObject);
            }
            mPropsList.Clear();
            PropsInSceneDatabase.Instance.clear();
        }

        /// <summary>
        /// Only the host counts time; other clients spawn only from BoomCreate events.
        /// </summary>
        void Update()
        {
            if (ClientConfig.UseSteam)
            {
                if (!Singleton<CustomSteamClient>.Instance.isHost())
                {
                    return;
                }
            }
            else if (!((LogicGame)(object)Singleton<LogicManager>.Instance.getCurrent()).isHost)
            {
                return;
            }
            if (!mSpawning)
            {
                return;
            }
            mDeltaTime += UnityEngine.Time.deltaTime;
            // The timer fires once the accumulated time strictly exceeds mDelayTime. The counter
            // then resets to zero instead of subtracting, so any overshoot is discarded.
            if (mDeltaTime - mDelayTime > 0)
            {
                mDeltaTime = 0;
                generateProps();
            }
        }

        /// <summary>
        /// The root is created on demand, so after a clear destroys it, the next spawn makes a
        /// fresh one.
        /// </summary>
        private Transform propsRoot
        {
            get
            {
                if (mPropsRoot == null)
                {
                    GameObject obj = new GameObject("PropsRoot");
                    mPropsRoot = obj.transform;
                    Debug.Log("Create prospRoot");
                }
                return mPropsRoot;
            }
        }

        /// <summary>
        /// Only builds and sends messages; nothing is instantiated here.
        /// </summary>
        private void generateProps()
        {
            int index = getBoomPackageIndex();
            LevelPersistenceData.BoomPackage package = mLevelData.BoomPackageList[index];
            List<BoomInfo> list = new List<BoomInfo>();
            for (int i = 0; i < package.BoomList.Count; i++)
            {
                BoomInfo info = new BoomInfo();
                info.Id = mPropsStartIndex;
                mPropsStartIndex++;
                info.Type = (int)package.BoomList[i].type;
                // Delay seconds become truncated hundredths: 1.234 s becomes 123 and is later
                // waited as 1.23 s.
                info.DelayTime = (int)(package.BoomList[i].delayTime * 100);
                Vector3 pos = package.BoomList[i].position;
                // Random positions are drawn independently per axis between position and
                // positionEnd, with z forced to 0.
                if (package.BoomList[i].randomPosition)
                {
                    pos = new Vector3(Random.Range(package.BoomList[i].position.x, package.BoomList[i].positionEnd.x), Random.Range(package.BoomList[i].position.y, package.BoomList[i].positionEnd.y), 0);
                }
                info.Pos = new Position2();
                info.Pos.X = (int)(pos.x * 100);
                info.Pos.Y = (int)(pos.y * 100);
                // A Scale of 100 leaves the prefab's size unchanged.
                info.Scale = 100;
                // Timer and control bombs get a random size. The draw r sets how much of the
                // mMinSize to mMaxSize span is allowed: below 0.1 the full span, from 0.1 to 0.3
                // three quarters, from 0.3 to 0.6 a quarter, otherwise half. These have 10%, 20%,
                // 30% and 40% chances. The size is truncated to one decimal, so a draw of 1.87
                // gives 1.8 and a Scale of 180.
                if ((package.BoomList[i].type == PropsType.PT_TimerBoom) || 
                    (package.BoomList[i].type == PropsType.PT_ContorlBoom))
                {
                    float r = Random.Range(0f, 1f);
                    float sizeHalfSeconds;
                    if (r < 0.1)
                    {
                        sizeHalfSeconds = (int)(Random.Range(BoomTime.mMinSize, BoomTime.mMinSize + ((BoomTime.mMaxSize - BoomTime.mMinSize) * 1f)) * 10) / 10f;
                    }
                    else if (r < 0.3)
                    {
                        sizeHalfSeconds = (int)(Random.Range(BoomTime.mMinSize, BoomTime.mMinSize + ((BoomTime.mMaxSize - BoomTime.mMinSize) * 0.75f)) * 10) / 10f;
                    }
                    else if (r < 0.6)
                    {
                        sizeHalfSeconds = (int)(Random.Range(BoomTime.mMinSize, BoomTime.mMinSize + ((BoomTime.mMaxSize - BoomTime.mMinSize) * 0.25f)) * 10) / 10f;
                    }
                    else
                    {
                        sizeHalfSeconds = (int)(Random.Range(BoomTime.mMinSize, BoomTime.mMinSize + ((BoomTime.mMaxSize - BoomTime.mMinSize) * 0.5f)) * 10) / 10f;
                    }

                    info.Scale = (int)(sizeHalfSeconds * 100);
                }
                list.Add(info);
            }
            if (ClientConfig.UseSteam)
            {
                Singleton<CustomSteamClient>.Instance.generateProps(index, list);
            }
            else
            {
                ((LogicGame)(object)Singleton<LogicManager>.Instance.getCurrent()).generateProps(index, list);
            }
        }

        /// <summary>
        /// Draws a new package while any of its exclusion types matches a prop still tracked in
        /// mPropsList. It stops at the first package whose exclusions are empty or unmatched. For
        /// example, if a package excludes PT_Magnet and a magnet is still alive, another index is
        /// drawn.
        /// </summary>
        private int getBoomPackageIndex()
        {
            int index = randomIndex();
            LevelPersistenceData.BoomPackage package = mLevelData.BoomPackageList[index];
            List<PropsType> exclusions = mLevelData.getExclusionType(index);
            while (exclusions.Count > 0)
            {
                bool b = false;
                for (int i = 0; i < exclusions.Count; i++)
                {
                    int exFlag = mPropsList.Values.ToList().FindIndex(t => t == exclusions[i]);
                    if (exFlag != -1)
                    {
                        index = randomIndex();
                        exclusions = mLevelData.getExclusionType(index);
                        b = true;
                        break;
                    }
                }
                if (!(b))
                {
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// A single draw in [0, 1] is tested against the packages in list order, and the first
        /// whose testRate accepts it wins. Index 0 is used when none accepts.
        /// </summary>
        private int randomIndex()
        {
            float random = Random.Range(0f, 1f);
            for (int i = 0; i < mLevelData.BoomPackageList.Count; i++)
            {
                if (mLevelData.BoomPackageList[i].testRate(random))
                {
                    return i;
                }
            }
            return 0;
        }

        private void onBoomCreate(EventBase eb)
        {
            BoomCreate boom = eb.eventValue as BoomCreate;
            // Index is the package the host chose, and mLevelData must already be set on this
            // client.
            LevelPersistenceData.BoomPackage package = mLevelData.BoomPackageList[boom.Index];
            // The next interval for the host timer comes from the package just spawned.
            mDelayTime = Random.Range(package.nextDelayTimeMin, package.nextDelayTimeMax);
            for (int i = 0; i < boom.BoomList.Count; i++)
            {
                if (boom.BoomList[i].DelayTime > 0)
                {
                    StartCoroutine(createBoomDelay(boom.BoomList[i]));
                }
                else
                {
                    createBoom(boom.BoomList[i]);
                }
            }
        }

        /// <summary>
        /// Removes the id from both this tracker and the scene registry.
        /// </summary>
        private void onBoomDestroy(EventBase eb)
        {
            string boomID = eb.eventValue as string;
            mPropsList.Remove(boomID);
            PropsInSceneDatabase.Instance.remove(boomID);
        }

        private void onBoomClear(EventBase eb)
        {
            mSpawning = false;
            StopAllCoroutines();
            if (mPropsRoot != null)
            {
                GameObject.Destroy(mPropsRoot.gameObject);
            }
            mPropsList.Clear();
            PropsInSceneDatabase.Instance.clear();
        }

        private IEnumerator createBoomDelay(BoomInfo info)
        {
            // DelayTime is in hundredths of a second.
            yield return new WaitForSeconds(info.DelayTime * 0.01f);
            createBoom(info);
        }

        private void createBoom(BoomInfo info)
        {
            // Repeats of an id already spawned are ignored.
            if (mPropsList.ContainsKey(info.Id.ToString()))
            {
                return;
            }
            GameObject boom = Instantiate(mPropsPrefabs[(PropsType)info.Type]);
            Vector3 boomPos = new Vector3(info.Pos.X * 0.01f, info.Pos.Y * 0.01f, 0);
            // The prop is parented without keeping its world position and then placed; Pos is in
            // hundredths of a unit.
            boom.transform.SetParent(propsRoot, false);
            boom.transform.position = boomPos;
            // Multiplies the prefab's own scale, so a Scale of 180 makes the prop 1.8 times
            // larger.
            boom.transform.localScale = boom.transform.localScale * info.Scale * 0.01f;
            boom.GetComponent<UnitControl>().identify = info.Id.ToString();
            mPropsList.Add(info.Id.ToString(), (PropsType)info.Type);
            PropsInSceneDatabase.Instance.add(boom.GetComponent<UnitControl>());
        }
    }
}
