/*
 * Routes incoming socket payloads to registered handlers by opcode. Handlers are registered with
 * protobuf type names such as "Rh.DetectHostPing", which are turned into OPCode enum members. When
 * a buffer arrives, it is parsed as a wrap, and each contained Any is passed in order to the
 * handler for its Code. clear() drops every registration.
 */
using System;
using System.Collections.Generic;
using SteamNetwork;
using Pw;
using UnityEngine;

namespace FenteDor.Net
{
    public class SteamSocketMission
    {
        public delegate void MsgProcess(Any data);

        private bool mIsServer = false; 
        private int mSendChannel;
        private int mReceiveChannel;

        private Dictionary<OPCode, MsgProcess> mMsgProcessDic = new Dictionary<OPCode, MsgProcess>();

        public SteamSocketMission(bool isServer = false)
        {
            mIsServer = isServer;
            // A server sends on 20 and listens on 30, and a client does the reverse. A server-side
            // and a client-side instance therefore talk across the pair.
            mSendChannel = mIsServer ? 20 : 30;
            mReceiveChannel = mIsServer ? 30 : 20;
        }

        /// <summary>
        /// ping检测的channel
        /// </summary>
        /// <param name="channel"></param>
        public SteamSocketMission(int channel)
        {
            mSendChannel = channel;
            mReceiveChannel = channel;
        }

        public void addMsgProcessFunc(string type, MsgProcess func)
        {
            // Uses the text after the first dot. For example, "Rh.DetectHostPing" becomes
            // "OPCode_DetectHostPing". A type with no dot throws IndexOutOfRangeException, and a
            // name missing from OPCode makes Enum.Parse throw ArgumentException.
            string typeStr = "OPCode_" + type.Split('.')[1];
            OPCode code = (OPCode)Enum.Parse(typeof(OPCode), typeStr);
            // On a duplicate registration, the first handler is kept and the new one is discarded
            // with a warning.
            if (mMsgProcessDic.ContainsKey(code))
            {
                Debug.LogWarning("Process func with MsgType:"+ type + " is already exist!");
                return;
            }
            mMsgProcessDic.Add(code, func);
        }

        public void clear()
        {
            mMsgProcessDic.Clear();
        }

        private void handleSocketData(byte[] buffer)
        {
            wrap w = wrap.Parser.ParseFrom(buffer);
            for (int i = 0; i < w.Data.Count; i++)
            {
                Any data = w.Data[i];
                // Data.Code is cast to OPCode directly. An unregistered code is logged as an
                // error, and the loop carries on with the remaining items.
                OPCode mT = (OPCode) data.Code;
                if (mMsgProcessDic.ContainsKey(mT))
                {
                    mMsgProcessDic[mT](data);
                }
                else
                {
                    Debug.LogError("SteamSocketMission -----> MsgType:" + mT + " is not handled!");
                }
            }
        }
    }
}
