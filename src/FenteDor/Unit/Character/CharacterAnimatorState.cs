/*
 * Turns character events from EventCenter into Animator parameters for one character. Each handler
 * receives an id and acts only when it equals this GameObject's instance id, so one broadcast
 * reaches every character but only the addressed one reacts. Listeners are added in Awake and
 * removed in OnDestroy. Helper methods also compute an integer animIndex from mType, whose values
 * are laid out in rows of ten.
 */
using UnityEngine;

namespace FenteDor.Unit.Character
{
    public class CharacterAnimatorState : MonoBehaviour
    {
        private Animator anim;
        public CharacterAnimType mType;
        /// <summary>
        /// Instance id of this GameObject; event senders must pass this value for the handlers to
        /// react.
        /// </summary>
        private int selfID;


        /// <summary>
        /// Registers listeners before the Animator lookup. The lookup runs only while anim is unset
        /// and searches this object and its children.
        /// </summary>
        private void Awake()
        {
            InitEvent();
            if (anim == null)
            {
                anim = GetComponentInChildren<Animator>();
            }
        }
        private void Start()
        {
            selfID = gameObject.GetInstanceID();
        }
        /// <summary>
        /// Skips the Animator write when the requested index already equals mType.
        /// </summary>
        private void SetAnimValue(int id)
        {
            if ((int)mType == id)
            {
                return;
            }
            anim.SetInteger("animIndex", id);
            mType = (CharacterAnimType)id;
            Debug.Log("animator change : " + id);
        }
        private void OnDestroy()
        {
            RemoveEvent();
        }

        /// <summary>
        /// The tens digit selects the row (0 Normal, 1 Pick, 2 Throw) and the ones digit selects
        /// the action, so the methods below move between states with % 10 and / 10.
        /// </summary>
        public enum CharacterAnimType
        {
            None = 0,
            Normal_idle = 1,
            Normal_move = 2,
            Normal_singleJump = 3,
            Normal_doubleJump = 4,
            Normal_Stunk = 5,
            Normal_CancelStunk = 6,
            Pick_idle = 11,
            Pick_move = 12,
            Pick_singleJump = 13,
            Pick_doubleJump = 14,
            Pick_stunk = 15,
            Pick_CancelStunk = 16,
            Throw_idle = 21,
            Throw_move = 22,
            Throw_singleJump = 23,
            Throw_doubleJump = 24,
            Throw_CancelStunk = 26,
        }

        public void AnimChangeNormal()
        {
        }
        /// <summary>
        /// Keeps the action and moves to the Pick row: Normal_move 2 gives 12, and Throw_singleJump
        /// 23 gives 13.
        /// </summary>
        public void AnimChangePick()
        {
            int originType = (int)mType;
            int index = (originType % 10) + 10;
            SetAnimValue(index);
            // 1 idle
            // 2 move
            // 3 singleJump
            // 4 doubleJump
            // 5 stunk
            // 6 cancelStunk
        }
        /// <summary>
        /// Keeps the action and moves to the Throw row: Pick_idle 11 gives 21.
        /// </summary>
        public void AnimChangeThrow()
        {
            int originType = (int)mType;
            int index = (originType % 10) + 20;
            SetAnimValue(index);
        }
        /// <summary>
        /// Keeps the row for idle or move, except that the Throw row falls back to Normal.
        /// Throw_move 22 with isMove false gives 1, and Pick_singleJump 13 with isMove true gives
        /// 12.
        /// </summary>
        public void AnimChangeMove(bool isMove)
        {
            int originType = (int)mType;
            int value = 0;
            int originRow = (originType / 10);
            int index = isMove ? 2 : 1;

            if (originRow == 2)
            {
                value = index;
            }
            else
            {
                value = (originRow * 10) + index;

            }
            SetAnimValue(value);
        }
        /// <summary>
        /// A jump from the Throw row goes to the Pick row, and other rows keep theirs: Throw_idle
        /// 21 gives 13, and Normal_idle 1 gives 3.
        /// </summary>
        public void AnimChangeSingleJump()
        {
            int originType = (int)mType;
            int value = 0;
            int originRow = (originType / 10);
            int index = 3;

            if (originRow == 2)
            {
                value = 10 + index;
            }
            else
            {
                value = (originRow * 10) + index;

            }
            SetAnimValue(value);
        }
        /// <summary>
        /// Same rule as the single jump with action 4: Throw_move 22 gives 14.
        /// </summary>
        public void AnimaChangeDoubleJump()
        {
            int originType = (int)mType;
            int value = 0;
            int originRow = (originType / 10);
            int index = 4;

            if (originRow == 2)
            {
                value = 10 + index;
            }
            else
            {
                value = (originRow * 10) + index;

            }
            SetAnimValue(value);
        }
        /// <summary>
        /// Only the Pick row keeps its row, giving 15; the Normal and Throw rows both give 5.
        /// </summary>
        public void AnimaChangeStunk()
        {
            int originType = (int)mType;
            int value = 0;
            int originRow = (originType / 10);
            int index = 5;

            if (originRow == 1)
            {
                value = 10 + index;
            }
            else
            {
                value = index;

            }
            SetAnimValue(value);
        }
        /// <summary>
        /// Same mapping with action 6: Pick_stunk 15 gives 16, and Throw_CancelStunk 26 gives 6.
        /// </summary>
        public void AnimaChangeStunkCancle()
        {
            int originType = (int)mType;
            int value = 0;
            int originRow = (originType / 10);
            int index = 6;

            if (originRow == 1)
            {
                value = 10 + index;
            }
            else
            {
                value = index;

            }
            SetAnimValue(value);
        }

        private void InitEvent()
        {
            EventCenter.AddListener<int, bool>(EGameEvent.Character_AnimChangePick, EventAnimChangePick);
            EventCenter.AddListener<int>(EGameEvent.Character_AnimChangeThrow, EventAnimChangeThrow);
            EventCenter.AddListener<int>(EGameEvent.Character_AnimChangeDoubleJump, EventAnimChangeDoubleJump);
            EventCenter.AddListener<int>(EGameEvent.Character_AnimChangeStunk, EventAnimChangeStunk);
            EventCenter.AddListener<int>(EGameEvent.Character_AnimChangeStunkCancel, EventAnimChangeCancelStunk);
            EventCenter.AddListener<int>(EGameEvent.Character_AnimChangeDeath, EventAnimChangeDeath);
            EventCenter.AddListener<int, bool>(EGameEvent.Character_AnimValueGround, EventAnimValueGround);
            EventCenter.AddListener<int, float>(EGameEvent.Character_AnimValueHorizontal, EventAnimValueHorizontal);
            EventCenter.AddListener<int, float>(EGameEvent.Character_AnimValueVertical, EventAnimValueVertical);
            EventCenter.AddListener<int, bool>(EGameEvent.Character_AnimValueBeCatch, EventAnimValueBeCatch);
            EventCenter.AddListener<int, bool>(EGameEvent.Character_AnimValueStuck, EventAnimValueStuck);

        }
        /// <summary>
        /// Mirrors InitEvent entry by entry; any listener added there must be removed here with the
        /// same generic types and handler.
        /// </summary>
        private void RemoveEvent()
        {
            EventCenter.RemoveListener<int, bool>(EGameEvent.Character_AnimChangePick, EventAnimChangePick);
            EventCenter.RemoveListener<int>(EGameEvent.Character_AnimChangeThrow, EventAnimChangeThrow);
            EventCenter.RemoveListener<int>(EGameEvent.Character_AnimChangeDoubleJump, EventAnimChangeDoubleJump);
            EventCenter.RemoveListener<int>(EGameEvent.Character_AnimChangeStunk, EventAnimChangeStunk);
            EventCenter.RemoveListener<int>(EGameEvent.Character_AnimChangeStunkCancel, EventAnimChangeCancelStunk);
            EventCenter.RemoveListener<int>(EGameEvent.Character_AnimChangeDeath, EventAnimChangeDeath);
            EventCenter.RemoveListener<int, bool>(EGameEvent.Character_AnimValueGround, EventAnimValueGround);
            EventCenter.RemoveListener<int, float>(EGameEvent.Character_AnimValueHorizontal, EventAnimValueHorizontal);
            EventCenter.RemoveListener<int, float>(EGameEvent.Character_AnimValueVertical, EventAnimValueVertical);
            EventCenter.RemoveListener<int, bool>(EGameEvent.Character_AnimValueBeCatch, EventAnimValueBeCatch);
            EventCenter.RemoveListener<int, bool>(EGameEvent.Character_AnimValueStuck, EventAnimValueStuck);

        }

        private void EventAnimChangePick(int id, bool pick)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetBool("Pick", pick);
        }
        /// <summary>
        /// Clears Pick before firing Throw so the held state does not stay set after the throw.
        /// </summary>
        private void EventAnimChangeThrow(int id)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetBool("Pick", false);
            anim.SetTrigger("Throw");

        }

        private void EventAnimChangeMove(int id, float x)
        {
            if (id != selfID)
            {
                return;
            }
            int temp = (x == 0) ? 0 : 1;
            AnimChangeMove(temp == 0 ? false : true);
        }

        private void EventAnimChangeSingleJump(int id)
        {
            if (id != selfID)
            {
                return;
            }
            AnimChangeSingleJump();

        }

        private void EventAnimChangeDoubleJump(int id)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetTrigger("DoubleJump");
        }

        private void EventAnimChangeStunk(int id)
        {
            if (id != selfID)
            {
                return;
            }

            anim.SetBool("Stunned", true);
        }

        private void EventAnimChangeCancelStunk(int id)
        {
            if (id != selfID)
            {
                return;
            }

            anim.SetBool("Stunned", false);
        }

        private void EventAnimChangeDeath(int id)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetBool("IsDead", true);
        }

        private void EventAnimValueGround(int id, bool ground)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetBool("Grounded", ground);
        }

        /// <summary>
        /// Move is true for any nonzero speed, including negative speeds; the signed value goes to
        /// HorizontalSpeed.
        /// </summary>
        private void EventAnimValueHorizontal(int id, float horizontal)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetBool("Move", horizontal == 0 ? false : true);
            anim.SetFloat("HorizontalSpeed", horizontal);
        }
        private void EventAnimValueVertical(int id, float vertical)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetFloat("VerticalSpeed", vertical);
        }
        /// <summary>
        /// beCatchTrigger fires only when the character becomes caught; a release only clears the
        /// bool.
        /// </summary>
        private void EventAnimValueBeCatch(int id, bool beCatch)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetBool("beCatch", beCatch);
            if (beCatch)
            {
                anim.SetTrigger("beCatchTrigger");
            }
        }
        private void EventAnimValueStuck(int id, bool stuck)
        {
            if (id != selfID)
            {
                return;
            }
            anim.SetBool("Stuck", stuck);
        }
    }
}
