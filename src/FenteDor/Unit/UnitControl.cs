/*
 * Per-object controller for a character or a throwable prop that hands movement and catch handling
 * to the UnitMoveBase on the same object. Awake links that mover to a shared UnitColliderState2D,
 * takes a render order and caches the Render child's local position. Start records the instance
 * id, picks PropsBase or CharacterBase by itemType and applies the sort order. Update drives the
 * mover each frame unless the shared state is pre-warmed. Setting identify subscribes to a
 * scale-change event keyed by that string, and OnDestroy unsubscribes using the same key.
 */
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.Unit
{
    public class UnitControl : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("默认朝向")]
        private Direction mDefaultDirection = Direction.Right;

        [SerializeField]
        [Tooltip("被拾取后是否固定便宜")]
        private bool mUseFixedOffset = false;

        [SerializeField]
        [Tooltip("固定便宜量")]
        private Vector2 mFixedOffset = new Vector2(0, 0);

        [SerializeField]
        [Tooltip("被拾取后PickIcon是否固定便宜")]
        private bool mPickIconFixedOffset = false;

        [SerializeField]
        [Tooltip("PickIcon固定偏移")]
        private Vector2 mPickIcondOffset = new Vector2(0, 0);

        [HideInInspector]
        [Tooltip("物体的 gameobject id")]
        public int SelfID;

        #region "渲染"

        private Vector2 mRenderPos;
        #endregion
        #region "移动"
        [HideInInspector]
        [Tooltip("基础控制移动组件")]
        public UnitMoveBase mUnitMovebase;
        #endregion

        #region 角色组件
        private Character.CharacterBase mCharacterBase;
        #endregion

        #region 道具组件
        private Props.PropsBase mPropsBase;
        #endregion

        #region 音频播放组件
        private AudioPlayer mAudioPlayer;
        #endregion

        #region 单位状态
        /// <summary>
        /// One state object is created here and handed to the mover in Awake, so flags such as
        /// IsPreWarm, BeCatch, IsFreeze and SelfID set through this class are the ones the mover
        /// reads.
        /// </summary>
        private UnitColliderState2D mUnitColliderState2D = new UnitColliderState2D();
        #endregion

        [SerializeField]
        [Tooltip("控制物体的类型 boom 还是 人物")]
        public ItemType itemType = ItemType.Props;

        #region "对外接口"

        public bool IsPreWarm { get { return mUnitColliderState2D.IsPreWarm; } }

        public bool IsBeCatch { get { return mUnitColliderState2D.BeCatch; } }

        public Direction DefaultDir
        {
            get { return mDefaultDirection; }
            set { mDefaultDirection = value; }
        }

        public bool canBeCatch { get; set; }


        private Transform mDefaultParent;
        public Transform DefaultParent { get { return mDefaultParent; } }
        private GameObject _catchParentObj ;
        public GameObject CatchParentObj { get { return _catchParentObj; } set { _catchParentObj = value; } }
        #endregion

        #region 内部参数
        private SpriteRenderer mSpriteRenderer;
        private int mBaseRenderOrder;
        #endregion

        private void Awake()
        {
            mUnitMovebase = GetComponent<UnitMoveBase>();
            // Needs a UnitMoveBase on the same object; if GetComponent returns null, this call
            // throws a NullReferenceException.
            mUnitMovebase.InitColliderState(mUnitColliderState2D);
            // Props keep this order, but Start requests another with nextOrder(true) for every
            // non-prop type and overwrites it.
            mBaseRenderOrder = Singleton<RenderOrderManager>.Instance.nextOrder(false);
            // Takes the first SpriteRenderer in hierarchy order, which includes this object
            // itself; with none present, the [0] index throws.
            mSpriteRenderer = GetComponentsInChildren<SpriteRenderer>()[0];
            // Requires a direct child named "Render"; the cached local position feeds GetOffset
            // and GetPickIconPos.
            mRenderPos = transform.Find("Render").localPosition;
            var audioTr = transform.Find("Audio");
            // The Audio child is optional, but playAudio and stopAudio call mAudioPlayer directly
            // and expect it to be set.
            if (audioTr != null)
            {
                mAudioPlayer = audioTr.GetComponent<AudioPlayer>();
            }
            canBeCatch = true;
        }

        private void Start()
        {
            // 获得id
            SelfID = gameObject.GetInstanceID();
            mUnitColliderState2D.SelfID = SelfID;

            // Any itemType other than Props takes the character path.
            if (itemType == ItemType.Props)
            {
                mPropsBase = gameObject.GetComponent<PropsBase>();
            }
            else
            {
                mCharacterBase = gameObject.GetComponent<CharacterBase>();
                mBaseRenderOrder = Singleton<RenderOrderManager>.Instance.nextOrder(true);
            }
            mSpriteRenderer.sortingOrder = mBaseRenderOrder;
            // The parent at Start is remembered so that SetCatch(false) can reattach the object to
            // it.
            mDefaultParent = transform.parent;
        }

        public bool isFixedOffset()
        {
            return mUseFixedOffset;
        }

        public Vector2 GetOffset()
        {
            var dir = getDirection();
            // Facing the default direction gives (0, 0.15); otherwise the Render x is mirrored and
            // doubled, e.g. Render x 0.2 at scale x 1 gives (-0.4, 0.15).
            if(dir == mDefaultDirection)
            {
                return new Vector2(0,0.15f);
            }
            return new Vector2(-mRenderPos.x * transform.localScale.x * 2, 0.15f);
        }

        public void SetOffset(Vector2 offset)
        {
        }
        public Vector3 getRenderPosition()
        {
            return mRenderPos;
        }
        public int baseOrder()
        {
            return mBaseRenderOrder;
        }
        private string mIdentify;
        public string identify
        {
            get
            {
                return mIdentify;
            }
            set
            {
                // Each assignment registers a listener under the new value, and OnDestroy removes
                // one using whatever value identify holds at that time.
                mIdentify = value;
                Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.ItemScaleChangeEvent, value), syncScaleData);
            }
        }

        private void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.ItemScaleChangeEvent, identify), syncScaleData);
        }

        private void syncScaleData(EventBase eb)
        {
            ScaleChangeEvent csce = eb.eventValue as ScaleChangeEvent;
            // Scale arrives as a percentage, so a value of 100 becomes scale(1, 1); this goes
            // through the UnitMoveCommon component, not mUnitMovebase.
            transform.GetComponent<UnitMoveCommon>().scale(csce.Scale * 0.01f, csce.Scale * 0.01f);
        }
        public void updateRenderPos()
        {
            // Call this after the Render child moves, so that GetOffset and GetPickIconPos use its
            // current position.
            mRenderPos = transform.Find("Render").localPosition;
        }
        public void SetBoomSatePrewarm(bool preWarm)
        {
            mUnitColliderState2D.IsPreWarm = preWarm;
        }

        public void setBoomEffectSpeed(Vector2 speed)
        {
            mUnitMovebase.SetBoomEffectSpeed(speed);
        }

        public void setBoomStateFreeze(bool freeze)
        {
            mUnitColliderState2D.IsFreeze = freeze;
        }

        //设置被拾取状态
        //beCatch = true 被拾取， false 被扔出
        //catchParent 拾取的人物
        //catchPos 拾取的位置
        public void SetCatch(bool beCatch, GameObject catchParent = null, Transform catchPos = null)
        {
            // The mover is told about the change before CatchParentObj is replaced.
            mUnitMovebase.SetCatchChange(beCatch);
            CatchParentObj = catchParent;

            if (beCatch)
            {
            }
            else
            {
                // On release the object goes back under the parent cached in Start; on catch its
                // parent is left as it is.
                transform.parent = mDefaultParent;
            }
            // For players, being caught broadcasts a stun-buff add with SelfID, and release
            // broadcasts the matching remove.
            if (itemType == ItemType.Player)
            {
                if (beCatch)
                {
                    EventCenter.Broadcast<int>(EGameEvent.Character_BuffStunnedAdd, SelfID);
                }
                else
                {
                    EventCenter.Broadcast<int>(EGameEvent.Character_BuffStunnedRemove, SelfID);
                }
            }
        }

        public void setCatchStateWithNoCatch(bool beCatch)
        {
            mUnitMovebase.setCatchStateWithNoCatch(beCatch);
        }

        public void scale(float x, float y)
        {
            mUnitMovebase.scale(x, y);
        }

        public void specialScaleSolve()
        {
            transform.GetComponentInChildren<Character.CharacterChatShowMsg>().keepScale();
        }

        public void playAudio(PlayerAudioType type)
        {
            mAudioPlayer.play(type);
        }

        public void playAudio(PropsAudioType type)
        {
            mAudioPlayer.play(type);
        }

        public void stopAudio()
        {
            mAudioPlayer.stop();
        }

        public void holderDie(bool right)
        {
            // Releasing first reparents the object and clears any player stun before the mover
            // gets the direction.
            SetCatch(false);
            mUnitMovebase.holderDie(right);
        }

        public void playerInGate(bool enter)
        {
            // Works only when the mover is a UnitMoveCharacter; otherwise the cast throws
            // InvalidCastException.
            var moveCharacter = (UnitMoveCharacter)mUnitMovebase;
            moveCharacter.InLevelGate = enter;
        }

        public bool isInLevelGate()
        {
            var moveCharacter = (UnitMoveCharacter)mUnitMovebase;
            return moveCharacter.InLevelGate;
        }

        void Update()
        {
            // While pre-warmed, updateMove is skipped, so for a missile its network position send
            // stops as well.
            if (mUnitColliderState2D.IsPreWarm)
            {
                return;
            }
            mUnitMovebase.updateMove();
        }

        public UnitColliderState2D GetUnitColliderState2D()
        {
            return mUnitColliderState2D;
        }

        public Direction getDirection()
        {
            if (itemType == ItemType.Player)
            {
                // Players take their facing from the character render state; all other types ask
                // PropsBase.
                return mCharacterBase.mCharRenderState.IsFaceRight ? Direction.Right : Direction.Left;
            }
            return mPropsBase.getDirection();
        }

        // 获得 PickIcon 的坐标
        public Vector3 GetPickIconPos()
        {
            // 是否使用固定偏移量
            if (mPickIconFixedOffset == true)
            {
                // Example: position x 5, Render x 0.2, scale x 1 and offset x 0.1 give 4.9 facing
                // left and 4.7 facing right; y is position y - 0.15 + offset y.
                var dir = getDirection();
                if (dir == Direction.Left)
                {
                    return new Vector3(transform.position.x - mRenderPos.x * transform.localScale.x + mPickIcondOffset.x * transform.localScale.x, transform.position.y - 0.15f + mPickIcondOffset.y, transform.position.z);
                }
                else
                {
                    return new Vector3(transform.position.x - mRenderPos.x * transform.localScale.x - mPickIcondOffset.x * transform.localScale.x, transform.position.y - 0.15f + mPickIcondOffset.y, transform.position.z);
                }
            }
            else
            {
                // With no fixed offset, the icon sits at position x minus the scaled Render x,
                // 0.15 below the object.
                return new Vector3(transform.position.x - mRenderPos.x * transform.localScale.x, transform.position.y - 0.15f, transform.position.z);
            }
        }
        /// <summary>
        /// 设置pickicon偏移
        /// </summary>
        /// <param name="offset"></param>
        public void setPickIcon(Vector2 offset)
        {
            // Once set, the flag stays true because nothing in this class clears it; the missile
            // mover calls this with a zero offset.
            mPickIconFixedOffset = true;
            mPickIcondOffset = offset;
        }
    }
}
