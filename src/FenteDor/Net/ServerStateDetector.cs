/*
 * Finds out once whether the room relay server answers: Detect connects a SocketMission to it and
 * pumps it from a coroutine on Main; the outcome goes to CustomSteamClient.setRoomServerState,
 * which then calls destroy.
 */
using System.Collections;
using UnityEngine;

namespace FenteDor.Net
{
    public class ServerStateDetector
    {
        private SocketMission mSocket;

        public void Detect(string ip, int port)
        {
            mSocket = new SocketMission();
            mSocket.init(ip, port, onConnectSuccess, onConnectFailed);
            mSocket.startConnect();
            Main.Instance.StartInnerCoroutine(pump());
        }

        public void destroy()
        {
            if (mSocket != null)
            {
                mSocket.destroy();
                mSocket = null;
            }
        }

        private IEnumerator pump()
        {
            while (mSocket != null)
            {
                mSocket.update();
                yield return null;
            }
        }

        private void onConnectSuccess()
        {
            Singleton<CustomSteamClient>.Instance.setRoomServerState(true);
        }

        private void onConnectFailed()
        {
            Singleton<CustomSteamClient>.Instance.setRoomServerState(false);
        }
    }
}
