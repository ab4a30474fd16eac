/*
 * Opens a door controller when a character enters this 2D trigger and closes it once no characters
 * are left inside. A list holds the characters inside. Trigger enter adds to it, and trigger exit
 * or a player-leave event removes from it. The door closes whenever the list becomes empty.
 */
using UnityEngine;
using FenteDor.Unit;
using FenteDor.UI;
using System.Collections.Generic;
using FenteDor.Unit.Character;
using FenteDor.Net;

namespace FenteDor.Lobby
{
    //大厅入口门
    public class LobbyGateTrigger : MonoBehaviour
    {
        private LobbyGateController mController;
        /// <summary>
        /// Characters currently inside, at most one per player ID; the door stays open while this
        /// is non-empty.
        /// </summary>
        private List<CharacterBase> mCharacterList = new List<CharacterBase>();

        void Awake()
        {
            mController = GetComponent<LobbyGateController>();
        }

        void OnEnable()
        {
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
        }

        void OnDisable()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            //做逻辑判断，防止多次开门
            CharacterBase cb = other.gameObject.GetComponentInParent<CharacterBase>();
            if (cb == null)
                return;
            // A second collider of a character already inside, or a repeat enter, finds its player
            // ID here and returns, so open() runs once per player.
            int result = mCharacterList.FindIndex((c) =>
            {
                return c.mPlayerID.Equals(cb.mPlayerID);
            });
            if (result != -1)
                return;
            
            mCharacterList.Add(cb);
            mController.open();
        }

        void OnTriggerExit2D(Collider2D other)
        {
            CharacterBase character = other.gameObject.GetComponentInParent<CharacterBase>();
            // Removal is by reference, not by player ID, so it undoes the Add made for the same
            // character.
            mCharacterList.Remove(character);
            if (mCharacterList.Count == 0)
            {
                mController.close();
            }
        }

        /// <summary>
        /// Drops a player who leaves the lobby while standing inside, matched by player ID. The
        /// empty check runs even without a match, so the door also closes when the list was already
        /// empty.
        /// </summary>
        private void onPlayerLeave(EventBase eb)
        {
            string uid = eb.eventValue as string;
            int result = mCharacterList.FindIndex((c) =>
            {
                return c.mPlayerID.Equals(uid);
            });
            if (result != -1)
            {
                mCharacterList.RemoveAt(result);
            }
            if (mCharacterList.Count == 0)
            {
                mController.close();
            }
        }
    }
}
