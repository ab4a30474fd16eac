/*
 * Record of a unit's 2D contact state: the four sides plus flags for stuck, being held,
 * pre-warming, thrown, frozen and magic. Setting Bottom, Stuck or BeCatch broadcasts an animation
 * event tagged with SelfID, so SelfID should be set before those are assigned. setCatch changes
 * the held flag without broadcasting. The two reset methods clear groups of flags, and any that go
 * through setters broadcast false.
 */
namespace FenteDor.Unit
{
    /// <summary>
    /// 2D碰撞的记录
    /// 记录了 上左右下和阻碍
    /// </summary>
    public class UnitColliderState2D
    {

        public bool Right;
        public bool Left;
        public bool Top;

        /// 为了在属性内部尽可能的不做逻辑,所以讲该值进行了一层封装
        private bool _bottom;
        /// <summary>
        /// Every assignment broadcasts, including repeats of the same value.
        /// </summary>
        public bool Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
                EventCenter.Broadcast(EGameEvent.Character_AnimValueGround, SelfID, _bottom);
            }
        }

        private bool _stuck;
        public bool Stuck
        {
            get
            {
                return _stuck;
            }
            set
            {
                _stuck = value;
                EventCenter.Broadcast(EGameEvent.Character_AnimValueStuck, SelfID, _stuck);
            }
        }

        private bool _beCatch;
        public bool BeCatch
        {
            get
            {
                return _beCatch;
            }
            set
            {
                _beCatch = value;
                EventCenter.Broadcast(EGameEvent.Character_AnimValueBeCatch, SelfID, _beCatch);
            }
        }

        public bool IsPreWarm;//是否正在预热
        public bool BeThrow;//扔出去的动画
        public bool IsFreeze;
        public bool IsMagic;

        /// <summary>
        /// This is the ID sent with every state broadcast; it is 0 until assigned.
        /// </summary>
        public int SelfID;

        /// <summary>
        /// Writes the field directly, so no BeCatch animation event is sent.
        /// </summary>
        public void setCatch(bool beCatch)
        {
            _beCatch = beCatch;
        }


        /// <summary>
        /// True if any of the four sides is touching.
        /// </summary>
        public bool IsColision
        {
            get
            {
                return Right || Left || Top || Bottom;
            }
        }

        /// <summary>
        /// Assigning Bottom here goes through its setter, so a reset also broadcasts that the unit
        /// is off the ground.
        /// </summary>
        public void Reset() { Right = Left = Top = Bottom = false; }
        public void ResetSpecial()
        {
            // Stuck and BeCatch are reset through their setters and broadcast; BeThrow is a plain
            // field. IsPreWarm, IsFreeze and IsMagic are left unchanged.
            BeThrow = Stuck = BeCatch = false;
        }

        /// <summary>
        /// Builds a multi-line debug string with Unity rich-text colour tags; IsFreeze and IsMagic
        /// are not included.
        /// </summary>
        public string ToString()
        {
            return "<color=red>right:  </color>" + Right + "\n" +
                "<color=yellow>left:  </color>" + Left + "\n" +
                "<color=black>top:  </color>" + Top + "\n" +
                "<color=green>bottom:  </color>" + Bottom + "\n" +
                "<color=blue>stuck:  </color>" + Stuck + "\n" +
                "<color=white>be Catch:  </color>" + BeCatch + "\n" +
                "<color=red>Is PreWarm:  </color>" + IsPreWarm + "\n" +
                "<color=yellow>be Throw:  </color>" + BeThrow + "\n";
        }
    }
}
