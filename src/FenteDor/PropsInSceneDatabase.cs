/*
 * Keeps one scene-wide map from string id to prop GameObject and applies incoming network events
 * to the prop each event names. PropsSpawnManager.createBoom and AddSceneDatabase register props
 * through add, and PropsSpawnManager removes them through remove when it handles a BoomDestroy
 * event. Each handler finds its prop with getUnitControlByID and ignores ids it does not know.
 * Positions and vectors arrive as integers in hundredths of a unit and are scaled by 0.01 here.
 */
namespace FenteDor
{
    using System.Collections.Generic;
    using System.Linq;
    using FenteDor.Unit;
    using FenteDor.Unit.Props;
    using UnityEngine;

    public class PropsInSceneDatabase : MonoSingleton<PropsInSceneDatabase>
    {
        /// <summary>
        /// Keyed by UnitControl.identify. Spawned props use numbers from 1000 upward and
        /// scene-placed props use their inspector index, so both kinds share one key space.
        /// </summary>
        private Dictionary<string, GameObject> mAllProps = new Dictionary<string, GameObject>();

        /// <summary>
        /// Listeners are added here and removed in OnDestroy with the same delegates, so the
        /// dispatcher holds none of them after this object is gone.
        /// </summary>
        private void Start()
        {
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PropsAddForceEvent, this.onPropsAddForceEvent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PropsSyncEvent, this.onPropsSyncEvent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PropsAttachedEvent, this.onPropsAttachedEvent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.BoomFireEvent, this.onBoomFireEvent);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PropsDestroyEvent, this.onPropsDestroyEvent);
        }

        private void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PropsAddForceEvent, this.onPropsAddForceEvent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PropsSyncEvent, this.onPropsSyncEvent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PropsAttachedEvent, this.onPropsAttachedEvent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.BoomFireEvent, this.onBoomFireEvent);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PropsDestroyEvent, this.onPropsDestroyEvent);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate id, so each identify must be unique. initialise
        /// runs only after the prop is registered, and only when a PropsBase is present.
        /// </summary>
        public void add(UnitControl uc)
        {
            mAllProps.Add(uc.identify, uc.gameObject);
            PropsBase prop = uc.GetComponent<PropsBase>();
            if (prop != null)
            {
                prop.initialise();
            }
        }

        public List<GameObject> getPropsList()
        {
            return mAllProps.Values.ToList();
        }

        public UnitControl getUnitControlByID(string id)
        {
            GameObject obj = null;
            mAllProps.TryGetValue(id, out obj);
            if (obj != null)
            {
                return obj.GetComponent<UnitControl>();
            }
            return null;
        }

        public void remove(string id)
        {
            if (mAllProps.ContainsKey(id))
            {
                mAllProps.Remove(id);
            }
        }

        public void clear()
        {
            mAllProps.Clear();
        }

        /// <summary>
        /// Moves the prop to the reported position while keeping its own z, then passes the scaled
        /// effect speed to the unit. For example, CurrentPos (350, -120) becomes (3.5, -1.2).
        /// </summary>
        private void onPropsAddForceEvent(EventBase eb)
        {
            PropsAddForceEvent forceEvent = eb.eventValue as PropsAddForceEvent;
            UnitControl unit = getUnitControlByID(forceEvent.PropsID.ToString());
            if (unit != null)
            {
                unit.transform.position = new Vector3(forceEvent.CurrentPos.X * 0.01f, forceEvent.CurrentPos.Y * 0.01f, unit.transform.position.z);
                unit.setBoomEffectSpeed(new Vector2(forceEvent.Effect.X * 0.01f, forceEvent.Effect.Y * 0.01f));
            }
        }

        private void onPropsSyncEvent(EventBase eb)
        {
            PropsSyncEvent syncEvent = eb.eventValue as PropsSyncEvent;
            UnitControl unit = getUnitControlByID(syncEvent.PropsID.ToString());
            if (unit != null)
            {
                unit.GetComponent<UnitMoveBase>().syncData(syncEvent);
            }
        }

        /// <summary>
        /// Both the prop and its parent must be registered. The parent is expected to carry
        /// PropsMagnet, and the prop's move component must be a UnitMoveCommon for the cast to
        /// succeed. The prop enters the magic state with zero velocity before it is reparented, and
        /// AttachPos becomes a local offset in hundredths, with z taken from the prop's world
        /// position.
        /// </summary>
        private void onPropsAttachedEvent(EventBase eb)
        {
            PropsAttachEvent evt = eb.eventValue as PropsAttachEvent;
            UnitControl unit = getUnitControlByID(evt.PropsID.ToString());
            if (unit != null)
            {
                UnitControl parent = getUnitControlByID(evt.ParentID.ToString());
                if (parent != null)
                {
                    PropsMagnet magnet = parent.GetComponent<PropsMagnet>();
                    unit.mUnitMovebase.setMagicState(true, Vector2.zero);

                    unit.transform.parent = magnet.MagnetHolder();
                    unit.transform.localPosition = new Vector3(evt.AttachPos.X * 0.01f, evt.AttachPos.Y * 0.01f, unit.transform.position.z);
                    magnet.ChangeState((UnitMoveCommon)(object)unit.mUnitMovebase);
                }
            }
        }

        /// <summary>
        /// BoomID must name a prop whose PropsBase is a Boom. The fire position is scaled from
        /// hundredths and passed together with the CreatExplode flag.
        /// </summary>
        private void onBoomFireEvent(EventBase eb)
        {
            BoomFire bf = eb.eventValue as BoomFire;
            UnitControl bf_boom = getUnitControlByID(bf.BoomID.ToString());
            if (bf_boom != null)
            {
                PropsBase props = bf_boom.GetComponent<PropsBase>();
                ((FenteDor.Unit.Boom.Boom)(object)props).boomExplode(new Vector3(bf.FirPos.X * 0.01f, bf.FirPos.Y * 0.01f, props.transform.position.z), bf.CreatExplode);
            }
        }

        /// <summary>
        /// The payload is the id string itself. destroy() runs on the PropsBase, but the registry
        /// entry stays until remove is called.
        /// </summary>
        private void onPropsDestroyEvent(EventBase eb)
        {
            string propsID = eb.eventValue as string;
            UnitControl propsUnitControl = getUnitControlByID(propsID);
            if(propsUnitControl != null)
            {
                PropsBase props = propsUnitControl.GetComponent<PropsBase>();
                props.destroy();
            }
        }
    }
}
