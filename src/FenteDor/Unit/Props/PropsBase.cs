/*
 * Shared base for level props. Awake caches the body sprite, UnitControl and UnitMoveBase, and
 * puts the prop into a prewarm state that it also reports to UnitControl. Each Update counts time;
 * once mPreWarmTime has passed, the prop moves to PS_Normal and clears that flag. Subclasses that
 * override Awake or Update must call the base versions, or the prop stays in prewarm.
 */
using UnityEngine;
using FenteDor.Unit.Boom;

namespace FenteDor.Unit.Props
{
    public class PropsBase : MonoBehaviour
    {
        public enum PropsState
        {
            PS_None,
            PS_PreWarm,
            PS_Normal,
        }


        [SerializeField]
        [Tooltip("类型")]
        protected FenteDor.Level.PropsType mPropsType;

        [SerializeField]
        [Tooltip("预热时间，不会触发任何逻辑")]
        protected float mPreWarmTime = 1f;

        protected SpriteRenderer mSpriteIcon;

        protected UnitControl mUnitControl;

        protected float mTimerForPrewarm;

        protected PropsState mPropsState;

        protected Direction mDirection;

        protected UnitMoveBase mMoveBase;

        protected virtual void Awake()
        {
            mSpriteIcon = transform.Find("Render/body").GetComponent<SpriteRenderer>();
            mUnitControl = GetComponent<UnitControl>();
            mMoveBase = GetComponent<UnitMoveBase>();
            mPropsState = PropsState.PS_PreWarm;
            mUnitControl.SetBoomSatePrewarm(true);
        }

        protected virtual void Update()
        {
            updatePropsState();
        }

        public virtual void initialise()
        {

        }

        /// <summary>
        /// Only PS_PreWarm does any work. With mPreWarmTime at 1, the switch happens on the first
        /// frame where the summed frame times reach 1 second.
        /// </summary>
        protected void updatePropsState()
        {
            switch (mPropsState)
            {
                case PropsState.PS_PreWarm:
                    mTimerForPrewarm += Time.deltaTime;
                    if ((mTimerForPrewarm - mPreWarmTime >= 0))
                    {
                        changePropsState(PropsState.PS_Normal);
                        mUnitControl.SetBoomSatePrewarm(false);
                    }
                    break;
                default:
                    break;
            }
        }

        protected virtual void changePropsState(PropsState ps)
        {
            mPropsState = ps;
        }

        public virtual bool isBeCatch()
        {
            return mUnitControl.IsBeCatch;
        }

        /// <summary>
        /// Pushes the prop away from origin, scaled per axis, unless it is in magic state. For
        /// example, origin (0,0), a prop at (3,4) and effect (10,5) turn the direction (0.6,0.8)
        /// into (6,4). A prop sitting exactly on origin gets a zero direction.
        /// </summary>
        public virtual void setEffect(Vector3 origin, Vector2 effect)
        {
            if (mMoveBase.IsMagicState)
            {
                return;
            }
            Vector2 dir = (transform.position - origin).normalized;
            dir.x = dir.x * effect.x;
            dir.y = dir.y * effect.y;
            mUnitControl.setBoomEffectSpeed(dir);
        }

        public FenteDor.Level.PropsType getCurType()
        {
            return mPropsType;
        }

        public string getIdentity()
        {
            return mUnitControl.identify;
        }

        public Direction getDirection()
        {
            return mDirection;
        }

        public void destroy()
        {
            Destroy(gameObject);
        }
    }
}
