/*
 * Keeps a thrown item facing the right way. While held it copies the holder's facing. When loose
 * it turns away from a wall it touches on the left or right. The facing is applied to the first
 * two children's local rotation and to the movement collider. The item also owns an attraction
 * effect, whose light child PlayEffectAnimation switches on once, with a sound.
 */
using FenteDor;
using FenteDor.Unit;
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.Unit.Props
{
    public class PropsKnuckles : PropsBase
    {
        UnitMoveCommon mUnitMoveCommon;
        UnitMoveCharacter mCharacterMove;




        /// <summary>
        /// 动画特效
        /// </summary>
        GameObject mAnimationEffect;


        protected override void Awake()
        {
            base.Awake();
            // The movement component may be on this object or on a parent.
            mUnitMoveCommon = transform.GetComponentInParent<UnitMoveCommon>();
            mDirection = Direction.Right;
            mAnimationEffect = transform.Find("Render/PuEffect").gameObject;
        }

        void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
            // The effect's body sorts one step above the item's body, so it draws over the item.
            int order = transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder + 1;
            mAnimationEffect.transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = order;
        }

        protected override void Update()
        {
            base.Update();
            // The holder's facing takes priority over wall contacts, and a left contact is checked
            // before a right one.
            if (mUnitMoveCommon.IsBeCatch)
            {
                mCharacterMove = transform.GetComponentInParent<UnitMoveCharacter>();
                ChangeDirection(mCharacterMove.CharacterDicteration);
            }
            else if (mUnitMoveCommon.IsColliderLeft)
            {
                // A wall on the left while facing left turns the item right; if it already faces
                // right, nothing changes.
                if (!ReturnDirection())
                {
                    ChangeDirection(true);
                }
            }
            else if (mUnitMoveCommon.IsColliderRight)
            {
                if (ReturnDirection())
                {
                    ChangeDirection(false);
                }
            }
        }

        /// <summary>
        /// 改变方向
        /// </summary>
        private void ChangeDirection(bool right)
        {
            // Unlike the wall checks, this applies the rotation and collider even when the item
            // already faces that way.
            if (right)
            {
                mUnitMoveCommon.setCollider2DDir(1, 1);
                transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
                transform.GetChild(1).localEulerAngles = new Vector3(0, 0, 0);
                mDirection = Direction.Right;
            }
            else
            {
                mUnitMoveCommon.setCollider2DDir(-1, 1);
                transform.GetChild(0).localEulerAngles = new Vector3(0, 180, 0);
                transform.GetChild(1).localEulerAngles = new Vector3(0, 180, 0);
                mDirection = Direction.Left;
            }
        }


        public bool ReturnDirection()
        {
            // True only when facing Right; the wall checks in Update use it.
            return mDirection == Direction.Right ? true : false;
        }



        /// <summary>
        /// 吸附特效的动画
        /// </summary>
        public void PlayEffectAnimation()
        {
            GameObject effcetLight = mAnimationEffect.transform.GetChild(0).GetChild(0).gameObject;
            // Returns early while the light is active, so the sound plays once until something
            // hides the light again.
            if (effcetLight.activeSelf)
            {
                return;
            }
            effcetLight.gameObject.SetActive(true);
            mUnitControl.playAudio(PropsAudioType.Snd_quanji);
        }

    }
}
