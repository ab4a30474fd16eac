/*
 * Puts a character into the first slot whose player ID is empty; if every slot is taken, addPlayer
 * does nothing. removePlayer clears the first slot showing the given ID, and does nothing if none
 * matches.
 */
using UnityEngine;
using FenteDor.Unit.Character;
using System.Collections.Generic;

namespace FenteDor.Lobby {
	public class LobbyWindowPlayerManager : MonoBehaviour {


		public List<LobbyWindowPlayer> PlayerList = new List<LobbyWindowPlayer>();


		public void addPlayer(CharacterBase cb) {
			for (int i = 0; i < PlayerList.Count; i++) {
				if (string.IsNullOrEmpty(PlayerList[i].getPlayerID())) {
					PlayerList[i].setPlayer(cb);
					break;
				}
			}

		}

		public void removePlayer(string uid) {
			for (int i = 0; i < PlayerList.Count; i++) {
				if (PlayerList[i].getPlayerID().Equals(uid)) {
					PlayerList[i].setPlayer(null);
					break;
				}
			}
		}

	}
}
