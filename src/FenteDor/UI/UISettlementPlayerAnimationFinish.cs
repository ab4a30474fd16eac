/***********************手雷抛出结束后调用********************/

using UnityEngine;

namespace FenteDor.UI
{
    /// <summary>
    /// Relays two moments of the throw animation: startThrow sets the grenade moving, and
    /// throwFinish tells the settlement player that its throw is done.
    /// </summary>
    public class UISettlementPlayerAnimationFinish : MonoBehaviour
    {
        public SettlementPlayer player;
        public SettlementBoomMove throwBoom;

        public UISettlementPlayerAnimationFinish() { }

        public void throwFinish()
        {
            player.throwFinish();
        }

        public void startThrow()
        {
            throwBoom.startMove();
        }
    }
}
