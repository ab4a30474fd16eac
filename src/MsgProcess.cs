/*
 * Handler for one received message: SocketMission calls the MsgProcess registered under the
 * message's type name with the Pw.Any envelope it arrived in.
 */
public delegate void MsgProcess(Pw.Any data);
