/*
 * Is armed in Start; when triggered, it starts a game through gameStart(1, true).
 */
using UnityEngine;
using FenteDor.Net;

namespace FenteDor.Lobby {
	//玩家指引
	public class PlayerGuideGate : GateTrigger {
		


		// Use this for initialization
		void Start() {
			mCanTrigger = true;
		}

		protected override void onTrigger(string uid, bool cancel = false) {
			Singleton<CustomSteamClient>.Instance.gameStart(1, true);
		}
	}
}
