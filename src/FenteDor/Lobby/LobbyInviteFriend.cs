/*
 * Declares a props type that adds no members to PropsBase.
 */
using UnityEngine;
using FenteDor.Unit.Props;
using FenteDor.Unit;

namespace FenteDor.Lobby
{
    public class LobbyInviteFriend : PropsBase
    {
    }
}
