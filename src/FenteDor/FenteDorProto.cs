/*
 * Sets up the protobuf schema for the game's messages and implements NetClock, a message with no
 * fields. The static constructor of FenteDorReflection runs once, on first access to its Descriptor,
 * and builds the file descriptor from an embedded base64 payload. It also binds each message in
 * that descriptor to a CLR type, a parser and a list of property names. NetClock looks up its own
 * descriptor by position 0 in that shared descriptor, so the reflection table's order and the
 * message classes must stay in step. A NetClock serializes to zero bytes, every instance equals
 * every other, and parsing reads past all input while keeping nothing.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace FenteDor {

  /// <summary>Holder for reflection information generated from FenteDor.proto</summary>
  public static class FenteDorReflection {

    #region Descriptor
    /// <summary>File descriptor for FenteDor.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property triggers the static constructor first, so callers see a built
      // descriptor. If construction threw, every access fails with a TypeInitializationException
      // instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, inside the static constructor, and only read through the Descriptor
    /// property afterwards.
    /// </summary>
    static pbr::FileDescriptor descriptor;

    /// <summary>
    /// A static constructor runs at most once per AppDomain, before the first use of any static
    /// member. Every message type that asks for FenteDorReflection.Descriptor therefore shares one
    /// descriptor instance.
    /// </summary>
    static FenteDorReflection() {
      // The payload is split across many string literals and joined by string.Concat before
      // decoding, so all pieces must stay in their current order. A character outside the base64
      // alphabet, or a wrong length, makes Convert.FromBase64String throw a FormatException here,
      // and that breaks the whole type initializer.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxKSkJvb20ucHJvdG8SBkpKQm9vbSIKCghOZXRDbG9jayJFCgpQaW5nVG9I",
            "b3N0EgsKA3VpZBgBIAEoBBISCgpjbGllbnRUaW1lGAIgASgEEhYKDmNvbm5l",
            "Y3Rpb25UeXBlGAMgASgFIiIKE0hvc3RDaGFuZ2VDb21wbGV0ZWQSCwoDdWlk",
            "GAEgASgEIkIKD05ldFN0YXR1c05vdGljZRILCgN1aWQYASABKAQSEAoIdXNl",
            "ckxpc3QYAiADKAQSEAoIcGluZ0xpc3QYAyADKAUiMgoQQ2hhbmdlSG9zdE5v",
            "dGljZRILCgN1aWQYASABKAQSEQoJbmV3SG9zdElEGAIgASgEIhoKC1BsYXll",
            "ckxlYXZlEgsKA3VpZBgBIAEoBCKcAQoLSm9pblJlcXVlc3QSEQoJc2Vzc2lv",
            "bklEGAEgASgEEg8KB2xvYmJ5SUQYAiABKAQSJgoKcGxheWVyTGlzdBgDIAMo",
            "CzISLkpKQm9vbS5QbGF5ZXJJbmZvEg8KB2ludml0ZWQYBCABKAgSDwoHaXNw",
            "Q29kZRgFIAEoBRITCgtjb3VudHJ5Q29kZRgGIAEoBRIKCgJpcBgHIAEoBCKK",
            "AgoISm9pblJlc3ASEQoJc2Vzc2lvbklEGAEgASgEEg8KB2xvYmJ5SUQYAiAB",
            "KAQSDgoGcmVzdWx0GAMgASgFEg0KBWVycm9yGAQgASgJEiYKCnBsYXllckxp",
            "c3QYBSADKAsyEi5KSkJvb20uUGxheWVySW5mbxIqCg53YWl0UGxheWVyTGlz",
            "dBgGIAMoCzISLkpKQm9vbS5QbGF5ZXJJbmZvEioKDmpvaW5QbGF5ZXJMaXN0",
            "GAcgAygLMhIuSkpCb29tLlBsYXllckluZm8SJAoIcm9vbUluZm8YCCABKAsy",
            "Ei5KSkJvb20uUm9vbVN0YXR1cxIVCg1sZXZlbEdhdGVJbmZvGAkgAygFIjcK",
            "EUFkZExvY2FsUGxheWVyUmVxEhEKCXNlc3Npb25JRBgBIAEoBBIPCgdsb2Nh",
            "bElEGAIgASgFIkwKEkFkZExvY2FsUGxheWVyUmVzcBIOCgZyZXN1bHQYASAB",
            "KAUSJgoKcGxheWVySW5mbxgCIAEoCzISLkpKQm9vbS5QbGF5ZXJJbmZvIjgK",
            "DkFkZFJvYm90Tm90aWNlEiYKCnBsYXllckluZm8YASABKAsyEi5KSkJvb20u",
            "UGxheWVySW5mbyJGChJMZWF2ZUxvYmJ5V2l0aEdhdGUSEAoIcGxheWVySUQY",
            "ASABKAQSDwoHbG9jYWxJRBgCIAEoBRINCgVsZWF2ZRgDIAEoCCJBCglHYW1l",
            "U3RhcnQSEQoJc2Vzc2lvbklEGAEgASgEEg0KBWxldmVsGAIgASgFEhIKCnJh",
            "bmRvbVNlZWQYAyABKAUiRAoMUm91bmRSZXN0YXJ0EhEKCXNlc3Npb25JRBgB",
            "IAEoBBISCgpyYW5kb21TZWVkGAIgASgFEg0KBWxldmVsGAMgASgFIjwKEEVu",
            "dGVyTGV2ZWxDaG9pY2USEQoJc2Vzc2lvbklEGAEgASgEEhUKDWxldmVsR2F0",
            "ZUluZm8YAiADKAUiIAoLU2NlbmVMb2FkZWQSEQoJc2Vzc2lvbklEGAEgASgE",
            "IikKFEFsbFBsYXllclNjZW5lTG9hZGVkEhEKCXNlc3Npb25JRBgBIAEoBCJM",
            "ChBQbGF5ZXJEZWFkTm90aWNlEhEKCXNlc3Npb25JRBgBIAEoBBIUCgxkZWFk",
            "UGxheWVySUQYAiABKAQSDwoHbG9jYWxJRBgDIAEoBSJHChFQbGF5ZXJCb2R5",
            "RGVzdHJveRIQCghwbGF5ZXJJRBgBIAEoBBIPCgdsb2NhbElEGAIgASgFEg8K",
            "B3Byb3BzSUQYAyABKAQiUgoKQm9vbUNyZWF0ZRIRCglzZXNzaW9uSUQYASAB",
            "KAQSDQoFaW5kZXgYAiABKAUSIgoIYm9vbUxpc3QYAyADKAsyEC5KSkJvb20u",
            "Qm9vbUluZm8iUwoIQm9vbUZpcmUSDgoGYm9vbUlEGAEgASgEEiEKBmZpclBv",
            "cxgCIAEoCzIRLkpKQm9vbS5Qb3NpdGlvbjISFAoMY3JlYXRFeHBsb2RlGAMg",
            "ASgIIm8KElByb3BzQWRkRm9yY2VFdmVudBIPCgdwcm9wc0lEGAEgASgEEiUK",
            "CmN1cnJlbnRQb3MYAiABKAsyES5KSkJvb20uUG9zaXRpb24yEiEKBmVmZmVj",
            "dBgDIAEoCzIRLkpKQm9vbS5Qb3NpdGlvbjIiRQoUUHJvcHNBZGRFZmZlY3RQ",
            "bGF5ZXISCwoDdWlkGAEgASgEEg8KB3Byb3BzSUQYAiABKAQSDwoHbG9jYWxJ",
            "RBgDIAEoBSIkChFQcm9wc0Rlc3Ryb3lFdmVudBIPCgdwcm9wc0lEGAEgASgE",
            "In0KDlByb3BzU3luY0V2ZW50Eg8KB3Byb3BzSUQYASABKAQSJQoKY3VycmVu",
            "dFBvcxgCIAEoCzIRLkpKQm9vbS5Qb3NpdGlvbjISJAoJZmFsbFNwZWVkGAMg",
            "ASgLMhEuSkpCb29tLlBvc2l0aW9uMhINCgVwYXJhbRgEIAEoBSJbChBQcm9w",
            "c0F0dGFjaEV2ZW50Eg8KB3Byb3BzSUQYASABKAQSEAoIcGFyZW50SUQYAiAB",
            "KAQSJAoJYXR0YWNoUG9zGAMgASgLMhEuSkpCb29tLlBvc2l0aW9uMiI2ChVD",
            "YW5jZWxDYXRjaFN0YXRlRXZlbnQSCwoDdWlkGAEgASgEEhAKCHRhcmdldElE",
            "GAIgASgEIokBCglQaWNrRXZlbnQSCwoDdWlkGAEgASgEEg8KB3Byb3BzSUQY",
            "AiABKAQSDwoHbG9jYWxJRBgDIAEoBRIQCghpc1BsYXllchgEIAEoCBIMCgRw",
            "aWNrGAUgASgIEg0KBXJpZ2h0GAYgASgIEh4KA3BvcxgHIAEoCzIRLkpKQm9v",
            "bS5Qb3NpdGlvbjIiUQoJRW50ZXJHYXRlEhAKCHBsYXllcklEGAEgASgEEg8K",
            "B2xvY2FsSUQYAiABKAUSDgoGZ2F0ZUlEGAMgASgEEhEKCWdhbWVTdGF0ZRgE",
            "IAEoBSIuCg5MZWF2ZUxldmVsR2F0ZRILCgN1aWQYASABKAQSDwoHbG9jYWxJ",
            "RBgCIAEoBSIaCgtDYW5jZWxNYXRjaBILCgN1aWQYASABKAQiRAoQU2NhbGVD",
            "aGFuZ2VFdmVudBIQCgh0YXJnZXRJRBgBIAEoBBIPCgdsb2NhbElEGAIgASgF",
            "Eg0KBXNjYWxlGAMgASgFIigKCEZyb2dKdW1wEg4KBmZyb2dJRBgBIAEoBBIM",
            "CgRqdW1wGAIgASgIIjwKCkRpY2VSZXN1bHQSDgoGZGljZUlEGAEgASgEEg4K",
            "BmlzUGxheRgCIAEoCBIOCgZyZXN1bHQYAyABKAUimAIKCVN5bmNFdmVudBIL",
            "CgN1aWQYASABKAQSDwoHbG9jYWxJRBgCIAEoBRIeCgNwb3MYAyABKAsyES5K",
            "SkJvb20uUG9zaXRpb24yEiQKCWZhbGxTcGVlZBgEIAEoCzIRLkpKQm9vbS5Q",
            "b3NpdGlvbjISIwoIdmVsb2NpdHkYBSABKAsyES5KSkJvb20uUG9zaXRpb24y",
            "EgsKA2RpchgGIAEoBRIPCgdwcm9wc0lEGAcgASgEEhUKDXBsYXllckxvY2Fs",
            "SUQYCCABKAUSEgoKY2FuQ2F0Y2hJRBgJIAEoBBIXCg9jYW5DYXRjaExvY2Fs",
            "SUQYCiABKAUSEQoJZ2FtZVN0YXRlGAsgASgFEg0KBXBhcmFtGAwgASgFIjwK",
            "DUlucHV0U3luY0RhdGESCwoDdWlkGAEgASgEEg8KB2xvY2FsSUQYAiABKAUS",
            "DQoFcGFyYW0YAyABKAUiMwoTUmVtb3ZlQmVDYXRjaFN0YXR1cxILCgN1aWQY",
            "ASABKAQSDwoHbG9jYWxJRBgCIAEoBSJpCg9TZXR0bGVtZW50RXZlbnQSCwoD",
            "dWlkGAEgASgEEhAKCHdpbm5lcklEGAIgASgEEg8KB2xvY2FsSUQYAyABKAUS",
            "JgoKcGxheWVyTGlzdBgEIAMoCzISLkpKQm9vbS5QbGF5ZXJJbmZvImYKCEJv",
            "b21JbmZvEgoKAmlkGAEgASgEEgwKBHR5cGUYAiABKAUSHgoDcG9zGAMgASgL",
            "MhEuSkpCb29tLlBvc2l0aW9uMhINCgVzY2FsZRgEIAEoBRIRCglkZWxheVRp",
            "bWUYBSABKAUiIQoJUG9zaXRpb24yEgkKAXgYASABKBESCQoBeRgCIAEoESJD",
            "CgpSb29tU3RhdHVzEg0KBWxldmVsGAEgASgFEhMKC3JvdW5kTnVtYmVyGAIg",
            "ASgFEhEKCWdhbWVTdGF0ZRgDIAEoBSJrCgpQbGF5ZXJJbmZvEgsKA3VpZBgB",
            "IAEoBBIPCgdsb2NhbElEGAIgASgFEg0KBXNjb3JlGAMgASgFEhAKCGh1ZVZh",
            "bHVlGAQgASgFEg4KBmdhdGVJRBgFIAEoBBIOCgZpc0RlYWQYBiABKAhiBnBy",
            "b3RvMw=="));
      // The empty FileDescriptor array means the schema depends on no other proto files. The outer
      // GeneratedClrTypeInfo gets null for enums, so no top-level enums are registered. Each inner
      // entry pairs a message with its CLR type, its static Parser and its C# property names in
      // field order. The trailing nulls mean no oneofs, nested enums or nested messages. The
      // entries must follow the same order as the messages in the descriptor, because message
      // classes look themselves up by index into MessageTypes. NetClock is first, with null
      // property names because it has no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.NetClock), global::FenteDor.NetClock.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PingToHost), global::FenteDor.PingToHost.Parser, new[]{ "Uid", "ClientTime", "ConnectionType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.HostChangeCompleted), global::FenteDor.HostChangeCompleted.Parser, new[]{ "Uid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.NetStatusNotice), global::FenteDor.NetStatusNotice.Parser, new[]{ "Uid", "UserList", "PingList" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.ChangeHostNotice), global::FenteDor.ChangeHostNotice.Parser, new[]{ "Uid", "NewHostID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PlayerLeave), global::FenteDor.PlayerLeave.Parser, new[]{ "Uid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.JoinRequest), global::FenteDor.JoinRequest.Parser, new[]{ "SessionID", "LobbyID", "PlayerList", "Invited", "IspCode", "CountryCode", "Ip" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.JoinResp), global::FenteDor.JoinResp.Parser, new[]{ "SessionID", "LobbyID", "Result", "Error", "PlayerList", "WaitPlayerList", "JoinPlayerList", "RoomInfo", "LevelGateInfo" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.AddLocalPlayerReq), global::FenteDor.AddLocalPlayerReq.Parser, new[]{ "SessionID", "LocalID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.AddLocalPlayerResp), global::FenteDor.AddLocalPlayerResp.Parser, new[]{ "Result", "PlayerInfo" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.AddRobotNotice), global::FenteDor.AddRobotNotice.Parser, new[]{ "PlayerInfo" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.LeaveLobbyWithGate), global::FenteDor.LeaveLobbyWithGate.Parser, new[]{ "PlayerID", "LocalID", "Leave" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.GameStart), global::FenteDor.GameStart.Parser, new[]{ "SessionID", "Level", "RandomSeed" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.RoundRestart), global::FenteDor.RoundRestart.Parser, new[]{ "SessionID", "RandomSeed", "Level" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.EnterLevelChoice), global::FenteDor.EnterLevelChoice.Parser, new[]{ "SessionID", "LevelGateInfo" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.SceneLoaded), global::FenteDor.SceneLoaded.Parser, new[]{ "SessionID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.AllPlayerSceneLoaded), global::FenteDor.AllPlayerSceneLoaded.Parser, new[]{ "SessionID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PlayerDeadNotice), global::FenteDor.PlayerDeadNotice.Parser, new[]{ "SessionID", "DeadPlayerID", "LocalID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PlayerBodyDestroy), global::FenteDor.PlayerBodyDestroy.Parser, new[]{ "PlayerID", "LocalID", "PropsID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.BoomCreate), global::FenteDor.BoomCreate.Parser, new[]{ "SessionID", "Index", "BoomList" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.BoomFire), global::FenteDor.BoomFire.Parser, new[]{ "BoomID", "FirPos", "CreatExplode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PropsAddForceEvent), global::FenteDor.PropsAddForceEvent.Parser, new[]{ "PropsID", "CurrentPos", "Effect" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PropsAddEffectPlayer), global::FenteDor.PropsAddEffectPlayer.Parser, new[]{ "Uid", "PropsID", "LocalID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PropsDestroyEvent), global::FenteDor.PropsDestroyEvent.Parser, new[]{ "PropsID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PropsSyncEvent), global::FenteDor.PropsSyncEvent.Parser, new[]{ "PropsID", "CurrentPos", "FallSpeed", "Param" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PropsAttachEvent), global::FenteDor.PropsAttachEvent.Parser, new[]{ "PropsID", "ParentID", "AttachPos" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.CancelCatchStateEvent), global::FenteDor.CancelCatchStateEvent.Parser, new[]{ "Uid", "TargetID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PickEvent), global::FenteDor.PickEvent.Parser, new[]{ "Uid", "PropsID", "LocalID", "IsPlayer", "Pick", "Right", "Pos" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.EnterGate), global::FenteDor.EnterGate.Parser, new[]{ "PlayerID", "LocalID", "GateID", "GameState" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.LeaveLevelGate), global::FenteDor.LeaveLevelGate.Parser, new[]{ "Uid", "LocalID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.CancelMatch), global::FenteDor.CancelMatch.Parser, new[]{ "Uid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.ScaleChangeEvent), global::FenteDor.ScaleChangeEvent.Parser, new[]{ "TargetID", "LocalID", "Scale" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.FrogJump), global::FenteDor.FrogJump.Parser, new[]{ "FrogID", "Jump" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.DiceResult), global::FenteDor.DiceResult.Parser, new[]{ "DiceID", "IsPlay", "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.SyncEvent), global::FenteDor.SyncEvent.Parser, new[]{ "Uid", "LocalID", "Pos", "FallSpeed", "Velocity", "Dir", "PropsID", "PlayerLocalID", "CanCatchID", "CanCatchLocalID", "GameState", "Param" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.InputSyncData), global::FenteDor.InputSyncData.Parser, new[]{ "Uid", "LocalID", "Param" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.RemoveBeCatchStatus), global::FenteDor.RemoveBeCatchStatus.Parser, new[]{ "Uid", "LocalID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.SettlementEvent), global::FenteDor.SettlementEvent.Parser, new[]{ "Uid", "WinnerID", "LocalID", "PlayerList" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.BoomInfo), global::FenteDor.BoomInfo.Parser, new[]{ "Id", "Type", "Pos", "Scale", "DelayTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.Position2), global::FenteDor.Position2.Parser, new[]{ "X", "Y" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.RoomStatus), global::FenteDor.RoomStatus.Parser, new[]{ "Level", "RoundNumber", "GameState" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FenteDor.PlayerInfo), global::FenteDor.PlayerInfo.Parser, new[]{ "Uid", "LocalID", "Score", "HueValue", "GateID", "IsDead" }, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Has no fields at all: copying, comparing, hashing, writing, sizing and merging all reduce to
  /// trivial or constant results. Its meaning on the wire comes only from which message type a
  /// receiver expects.
  /// </summary>
  public sealed class NetClock : pb::IMessage<NetClock> {
    /// <summary>
    /// The factory lambda gives the parser a fresh, empty instance for each parse, and the parser
    /// then fills it through MergeFrom. Callers never receive a shared instance.
    /// </summary>
    private static readonly pb::MessageParser<NetClock> _parser = new pb::MessageParser<NetClock>(() => new NetClock());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NetClock> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 ties this class to the first message in the file descriptor, which matches the
      // first GeneratedClrTypeInfo entry in the reflection table. Reordering either side without
      // the other would hand NetClock another message's descriptor.
      get { return global::FenteDor.FenteDorReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The explicit IMessage implementation forwards to the static property. Code that only holds
      // an IMessage reference therefore gets the same descriptor as code using the concrete type.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NetClock() {
    }

    /// <summary>
    /// There are no fields to copy, so a copy is simply a new empty instance, whatever state the
    /// source holds.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NetClock(NetClock other) : this() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NetClock Clone() {
      // Goes through the copy constructor, so the clone is a distinct object that still compares
      // equal to the original.
      return new NetClock(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The 'as' cast turns any object that is not a NetClock into null. The typed overload then
      // returns false for it, so a NetClock never equals a message of another type.
      return Equals(other as NetClock);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(NetClock other) {
      // A null argument is never equal, which keeps Equals consistent with the object.Equals
      // contract.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Checking for the same reference is only a shortcut here. The fall-through below returns
      // the same answer.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no fields to compare, any two non-null NetClock instances are equal.
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // The constant 1 stays consistent with Equals: since all instances are equal, they must
      // share one hash code. In a hash set, all NetClock instances therefore collapse into a
      // single entry.
      int hash = 1;
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Formats the message as diagnostic JSON through the library's formatter, for logging and
      // debugging rather than for the wire.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes nothing, so a serialized NetClock is zero bytes and the output stream's position does
    /// not move.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Zero matches what WriteTo emits. A length prefix computed for this message is therefore 0,
      // and framing code must accept an empty payload.
      int size = 0;
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(NetClock other) {
      // Merging from null is silently ignored rather than throwing. With no fields, merging from a
      // real instance changes nothing either.
      if (other == null) {
        return;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 once the input or the current length limit is used up, which ends the
      // loop. An empty buffer therefore parses straight into an empty NetClock.
      while ((tag = input.ReadTag()) != 0) {
        // Every tag met here is skipped because the message declares no fields. Input that does
        // carry fields still parses without error, but their values are dropped rather than kept
        // for a later write.
        input.SkipLastField();
      }
    }

  }
  #endregion
}

#endregion Designer generated code
