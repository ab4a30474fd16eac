/*
 * Controls a missile bomb that is free, held, thrown or pulled by a magnet, tracked in mState.
 * While it is held, each frame it follows its holder's facing, flips its first three children to
 * match and, once the holder is grounded, activates the small head missile and its detector.
 * Movement then runs only on the host and only while the bomb is neither pre-boom nor dead, using
 * the UnitMissileMove routine for the current state. Other code reads or sets mState through
 * GetCurrentState and calls the animation methods as the missile is caught, thrown or magnetised.
 */
using FenteDor.Command;
using FenteDor.Level;
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;

namespace FenteDor.Unit.Boom
{
    public class BoomMissile : Boom
    {
        /// <summary>
        /// Push applied to the holder on a throw; SetBeThrowEffect overwrites it with (-3, -3) or
        /// (3, -3), opposite the facing.
        /// </summary>
        [SerializeField, Tooltip("被扔出去的力")]
        private Vector2 mBeThrowEffect;

        private UnitMoveCharacter mCharacter;

        private UnitMissileMove mMove;

        private GameObject mSmallMissile;

        private MissileState mState = MissileState.Free;

        [HideInInspector]
        public bool mCharacterDic = true;

        protected override void Awake()
        {
            base.Awake();
            mMove = transform.GetComponent<UnitMissileMove>();
            mSmallMissile = transform.Find("Render/Head").gameObject;

        }

        private void Start()
        {
            // Orders the four renderers under the first child relative to the unit's base order:
            // children 1 and 2 sit two below it, child 0 one below and child 3 at the base order.
            int baseOrder = mUnitControl.baseOrder();
            transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = baseOrder - 1;
            transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = baseOrder - 2;
            transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = baseOrder - 2;
            transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = baseOrder;
        }

        protected override void changePropsState(PropsBase.PropsState ps)
        {
            base.changePropsState(ps);
            // Entering PS_Normal as a prop also moves the bomb into BS_Normal through the
            // boomState setter.
            if (ps == PropsBase.PropsState.PS_Normal)
            {
                boomState = BoomState.BS_Normal;
            }

        }

        protected override void Update()
        {
            base.Update();
            if (mState == MissileState.BeCatch)
            {
                // The cached holder is replaced whenever the parent character differs from it, so
                // passing the missile between players updates its facing.
                if (mCharacter == null)
                {
                    mCharacter = transform.GetComponentInParent<UnitMoveCharacter>();
                }
                else
                {
                    UnitMoveCharacter character = transform.GetComponentInParent<UnitMoveCharacter>();
                    if (character != mCharacter)
                    {
                        mCharacter = transform.GetComponentInParent<UnitMoveCharacter>();
                    }
                }

                if (mCharacter != null)
                {
                    mCharacterDic = mCharacter.CharacterDicteration;
                }

                if (mCharacterDic)
                {
                    transform.GetChild(0).eulerAngles = Vector3.zero;
                    transform.GetChild(1).eulerAngles = Vector3.zero;
                    transform.GetChild(2).eulerAngles = Vector3.zero;
                }
                else
                {
                    transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
                    transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
                    transform.GetChild(2).eulerAngles = new Vector3(0, 180, 0);
                }
                isGround();
            }
            else
            {
                // Leaving the held state clears the cached holder, but mCharacterDic keeps the
                // last facing for the throw.
                mCharacter = null;
            }
            // Clients stop here, so missile movement is computed on the host only.
            if (!Singleton<FenteDor.Net.CustomSteamClient>.Instance.isHost())
            {
                return;
            }
            switch (boomState)
            {
                case BoomState.BS_PreBoom:
                case BoomState.BS_Dead:
                    return;
            }

            switch (mState)
            {
                case MissileState.Free:
                    mMove.MissileMove();
                    break;
                case MissileState.BeMagnet:
                    mMove.MagnetMove();
                    break;
                case MissileState.BeThrow:
                    if (mCharacter == null)
                    {
                        mMove.BeThrowMove(mCharacterDic);
                    }
                    else
                    {
                        mMove.BeThrowMove(mCharacterDic);
                    }
                    break;
            }
        }

        public override void findEnermy()
        {
            if (mState == MissileState.Free || mState == MissileState.BeThrow || mState == MissileState.BeMagnet)
            {
                base.findEnermy();
            }
        }

        /// <summary>
        /// Acts as both getter and setter: the default None returns mState, and any other value is
        /// stored and then returned.
        /// </summary>
        public MissileState GetCurrentState(MissileState state = MissileState.None)
        {
            if (state == MissileState.None)
            {
                return mState;
            }
            else
            {
                mState = state;
                return mState;
            }
        }

        /// <summary>
        /// Pushes the holder back against the throw: facing right gives BeThrow(true) and an effect
        /// speed of (-3, -3), facing left gives BeThrow(false) and (3, -3). Does nothing without a
        /// cached holder.
        /// </summary>
        public virtual void SetBeThrowEffect()
        {
            if (mCharacter == null)
            {
                return;
            }
            if (mCharacterDic)
            {
                if (mCharacter != null)
                    mCharacter.BeThrow(true);
                mBeThrowEffect = new Vector2(-3, -3);
            }
            else
            {
                mCharacter.BeThrow(false);
                mBeThrowEffect = new Vector2(3, -3);
            }
            mCharacter.SetBoomEffectSpeed(mBeThrowEffect);
        }

        private void isGround()
        {
            // The enabled flag of the head's Animator serves as a once-only guard; it is switched
            // on here, so later grounded frames skip this block.
            if (mCharacter.IsGround && !mSmallMissile.GetComponent<Animator>().enabled)
            {
                mMove.ChangeCollider(2);
                mSmallMissile.gameObject.SetActive(true);
                mSmallMissile.GetComponent<Animator>().enabled = true;
                transform.Find("EnermyDetect/GameObject").gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Swaps the Bottom render child for Bottom_1 and turns each one's Animator off or on along
        /// with its active state.
        /// </summary>
        public void BeCatchAnimation()
        {
            transform.Find("Render/Bottom").gameObject.SetActive(false);
            transform.Find("Render/Bottom").GetComponent<Animator>().enabled = false;
            transform.Find("Render/Bottom_1").gameObject.SetActive(true);
            transform.Find("Render/Bottom_1").GetComponent<Animator>().enabled = true;
        }

        public void BeThrowAnimation()
        {
            transform.Find("Render/Bottom").gameObject.SetActive(true);
            transform.Find("Render/Bottom").GetComponent<Animator>().enabled = true;
        }
        /// <summary>
        /// Sets the magnet state directly, hides the head and both bottom children, and switches
        /// the mover to collider set 1.
        /// </summary>
        public void BeMagnetAnimation()
        {
            mState = MissileState.BeMagnet;
            mSmallMissile.gameObject.SetActive(false);
            transform.Find("Render/Bottom").gameObject.SetActive(false);
            transform.Find("Render/Bottom_1").gameObject.SetActive(false);
            mMove.ChangeCollider(1);
        }
        public void ChangeExpoledLayer()
        {
            mExplodeMask = LayerMask.GetMask("Character");
        }
    }
}
