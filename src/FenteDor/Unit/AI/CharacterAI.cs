/*
 * Holds one-frame jump, double-jump and pick flags, plus a facing direction, for a bot that other
 * code drives through doAction. Update advances the delayed second jump, runs pickResult, and then
 * clears the flags, so each request lasts one frame. Nothing runs until initialise enables it.
 */
using UnityEngine;
using FenteDor.Unit.Character;
namespace FenteDor.Unit.AI
{
    public class CharacterAI : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("二段跳间隔时间")]
        private float mJumpGapTime = 0.5f;
        [SerializeField]
        [Tooltip("抓取最短间隔")]
        private float mPickGapTime = 0.5f;

        private string mLastPickIdentity = string.Empty;
        private float mPickDeltaTime;
        private CharacterBase mCharacterBase;
        private CharacterCatch mCharacerCatch;

        private bool mDoubleJump;

        private bool mJump;
        private bool mPick;
        private bool mSecondJump;
        /// <summary>
        /// Time since a double jump started, counted while mSecondJump is pending.
        /// </summary>
        private float mSecondJumpDeltaTime;

        /// <summary>
        /// Facing direction, 1 or -1; TurnBack flips it.
        /// </summary>
        private int mInputX = 1;

        private bool mEnabled;


        void Start()
        {
            mCharacterBase = GetComponent<CharacterBase>();
            mCharacerCatch = GetComponent<CharacterCatch>();
        }

        public bool isEnabled()
        {
            return mEnabled;
        }
        // Update is called once per frame
        void Update()
        {
            if (!mEnabled)
            {
                return;
            }
            // A double jump sets mJump now and starts a timer, and once mJumpGapTime passes mJump
            // is set again for the second jump. Because mDoubleJump is cleared here first, a new
            // DoubleJump request made while a second jump is pending is dropped.
            if (mSecondJump)
            {
                mDoubleJump = false;
                mSecondJumpDeltaTime += Time.deltaTime;
                if (mSecondJumpDeltaTime - mJumpGapTime >= 0)
                {
                    mJump = true;
                    mSecondJump = false;
                }
            }

            if (mDoubleJump)
            {
                mJump = true;
                mSecondJump = true;
                mSecondJumpDeltaTime = 0;
            }


            mPick = pickResult();

            mJump = false;
            mPick = false;
            mDoubleJump = false;

            mPickDeltaTime += Time.deltaTime;


        }

        /// <summary>
        /// Sets the facing direction and enables Update.
        /// </summary>
        public void initialise(bool faceRight = true)
        {
            mInputX = faceRight ? 1 : -1;
            mEnabled = true;
        }


        public bool faceRight()
        {
            return mInputX == 1;
        }

        public void doAction(AIAction action)
        {
            switch (action)
            {
                case AIAction.TurnBack:
                    mInputX *= -1;
                    break;
                case AIAction.Jump:
                    mJump = true;
                    break;
                case AIAction.DoubleJump:
                    mDoubleJump = true;
                    break;

            }
        }

        /// <summary>
        /// Inside the pick window, with nothing held, any catchable unit other than the last
        /// released one gives true and restarts the window. When the window ends it restarts, and a
        /// held unit is let go with a 60% chance (roll of at least 0.4), remembering its identity
        /// so it is not grabbed straight back.
        /// </summary>
        public bool pickResult()
        {
            if (mPickDeltaTime - mPickGapTime < 0)
            {
                if (!mCharacerCatch.IsCatch)
                {
                    UnitControl uc = mCharacerCatch.canCatchUnitControl();
                    if (uc != null && !mLastPickIdentity.Equals(uc.identify))
                    {
                        mPickDeltaTime = 0;
                        mLastPickIdentity = string.Empty;
                        return true;
                    }
                }
                return false;
            }

            mPickDeltaTime = 0;
            mLastPickIdentity = string.Empty;
            if (mCharacerCatch.IsCatch)
            {
                float rate = Random.Range(0.0f, 1.0f);
                bool result = (rate - 0.4f >= 0);
                if (result)
                {
                    UnitControl c = mCharacerCatch.getCatchedUnitControl();
                    if (c != null)
                    {
                        mLastPickIdentity = c.identify;
                    }
                }
                return result;
            }
            return false;
        }
    }

}
