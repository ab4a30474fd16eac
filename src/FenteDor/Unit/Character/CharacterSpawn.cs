/*
 * Marker for a spawn point, naming which of sixteen slots it fills and whether a character placed
 * there starts facing right.
 */
using UnityEngine;

namespace FenteDor.Unit.Character
{
    public class CharacterSpawn : MonoBehaviour
    {
        public enum PositionType
        {
            P1 = 0,
            P2 = 1,
            P3 = 2,
            P4 = 3,
            P5 = 4,
            P6 = 5,
            P7 = 6,
            P8 = 7,
            P9 = 8,
            P10 = 9,
            P11 = 10,
            P12 = 11,
            P13 = 12,
            P14 = 13,
            P15 = 14,
            P16 = 15,
            /// <summary>
            /// Count follows the last slot and equals the number of slots.
            /// </summary>
            Count = 16,
        }

        public PositionType type;
        public bool faceRight = true;
    }

}
