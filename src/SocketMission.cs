/*
 * TCP client to a game server (login, hall, room relay). init only stores the address and the
 * connect callbacks; startConnect opens the connection, and update, called once per frame, reports
 * its outcome and dispatches every received message. On the wire each frame is a 4-byte big-endian
 * length followed by a Pw.wrap holding one or more Pw.Any; each Any goes to the MsgProcess
 * registered for its OPCode, named as "package.Message" ("rh.SyncMsg" maps to OPCode_SyncMsg).
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;
using Google.Protobuf;
using UnityEngine;

public class SocketMission
{
    private string mIP;
    private int mPort;
    private Action mOnSuccess;
    private Action mOnFailed;
    private Socket mSocket;
    private Task mConnectTask;
    private bool mConnected;
    /// <summary>
    /// Bytes received but not yet parsed; a frame is cut out once all of it has arrived.
    /// </summary>
    private List<byte> mRecvBuffer = new List<byte>();
    private Dictionary<OPCode, MsgProcess> mMsgProcessDic = new Dictionary<OPCode, MsgProcess>();

    public void init(string ip, int port, Action onSuccess, Action onFailed)
    {
        mIP = ip;
        mPort = port;
        mOnSuccess = onSuccess;
        mOnFailed = onFailed;
    }

    /// <summary>
    /// Drops any earlier connection and starts a new one; update reports whether it succeeded.
    /// </summary>
    public void startConnect()
    {
        close();
        mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        mSocket.NoDelay = true;
        mConnectTask = mSocket.ConnectAsync(mIP, mPort);
    }

    public bool isConnected()
    {
        return mConnected;
    }

    public void addMsgProcessFunc(string type, MsgProcess func)
    {
        OPCode opCode = (OPCode)Enum.Parse(typeof(OPCode), "OPCode_" + type.Split('.')[1]);
        if (mMsgProcessDic.ContainsKey(opCode))
        {
            Debug.LogWarning("Process func with MsgType:" + type + " is already exist!");
            return;
        }
        mMsgProcessDic.Add(opCode, func);
    }

    /// <summary>
    /// Sends one message in its own frame; nothing is sent while not connected.
    /// </summary>
    public void send(Pw.Any any)
    {
        if (!mConnected)
        {
            Debug.LogWarning("SocketMission: not connected, message dropped: code=" + any.Code);
            return;
        }
        Pw.wrap wrap = new Pw.wrap();
        wrap.Data.Add(any);
        byte[] body = wrap.ToByteArray();
        byte[] frame = new byte[4 + body.Length];
        BinaryPrimitives.WriteInt32BigEndian(frame, body.Length);
        Buffer.BlockCopy(body, 0, frame, 4, body.Length);
        try
        {
            mSocket.Send(frame);
        }
        catch (SocketException e)
        {
            lost(e.Message);
        }
    }

    public virtual void update()
    {
        if (mConnectTask != null)
        {
            if (!mConnectTask.IsCompleted)
            {
                return;
            }
            Task task = mConnectTask;
            mConnectTask = null;
            if (task.IsFaulted)
            {
                lost(task.Exception.GetBaseException().Message);
                return;
            }
            mConnected = true;
            Debug.Log("SocketMission: connected to " + mIP + ":" + mPort);
            if (mOnSuccess != null)
            {
                mOnSuccess();
            }
        }
        if (!mConnected)
        {
            return;
        }
        try
        {
            // Readable with nothing available means the server closed the connection.
            if (mSocket.Poll(0, SelectMode.SelectRead) && mSocket.Available == 0)
            {
                lost("connection closed by server");
                return;
            }
            if (mSocket.Available > 0)
            {
                byte[] buffer = new byte[mSocket.Available];
                int count = mSocket.Receive(buffer);
                for (int i = 0; i < count; i++)
                {
                    mRecvBuffer.Add(buffer[i]);
                }
            }
        }
        catch (SocketException e)
        {
            lost(e.Message);
            return;
        }
        while (mRecvBuffer.Count >= 4)
        {
            int size = BinaryPrimitives.ReadInt32BigEndian(mRecvBuffer.GetRange(0, 4).ToArray());
            if (mRecvBuffer.Count < 4 + size)
            {
                break;
            }
            byte[] body = mRecvBuffer.GetRange(4, size).ToArray();
            mRecvBuffer.RemoveRange(0, 4 + size);
            handleSocketData(body);
            // A handler may have destroyed this mission.
            if (!mConnected)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Closes the connection; the address, callbacks and handlers stay, so startConnect can
    /// connect again.
    /// </summary>
    public void destroy()
    {
        close();
    }

    public virtual void onConnectFailed(string err)
    {
        Debug.LogWarning("SocketMission: connect to " + mIP + ":" + mPort + " failed: " + err);
    }

    private void handleSocketData(byte[] buffer)
    {
        Pw.wrap wrap = Pw.wrap.Parser.ParseFrom(buffer);
        for (int i = 0; i < wrap.Data.Count; ++i)
        {
            Pw.Any any = wrap.Data[i];
            OPCode type = (OPCode)any.Code;
            if (mMsgProcessDic.ContainsKey(type))
            {
                mMsgProcessDic[type](any);
            }
            else
            {
                Debug.LogError("SocketMission -----> MsgType:" + type.ToString() + " is not handled!");
            }
        }
    }

    private void lost(string err)
    {
        close();
        onConnectFailed(err);
        if (mOnFailed != null)
        {
            mOnFailed();
        }
    }

    private void close()
    {
        mConnectTask = null;
        mConnected = false;
        mRecvBuffer.Clear();
        if (mSocket != null)
        {
            mSocket.Close();
            mSocket = null;
        }
    }
}
