/*
 * Defines three protobuf messages in the FenteDor namespace: a join request, the server's join
 * response and a request that adds a local player to a session. Each class has the same cycle. A
 * shared MessageParser builds an empty instance and fills it through MergeFrom(CodedInputStream).
 * WriteTo and CalculateSize encode only scalars that differ from their defaults, plus every list
 * entry. Clone goes through the copy constructor so the copy gets its own lists. Each Descriptor
 * property picks this message's entry by position in FenteDorReflection's message list, so those
 * positions must stay in step with the schema.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace FenteDor {
  /// <summary>请求加入游戏服</summary>
  public sealed class JoinRequest : pb::IMessage<JoinRequest>
  {
    /// <summary>
    /// Shared parser whose factory makes a fresh JoinRequest for every parse, so decoding always
    /// starts from default values rather than from a reused instance.
    /// </summary>
    private static readonly pb::MessageParser<JoinRequest> _parser = new pb::MessageParser<JoinRequest>(() => new JoinRequest());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JoinRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JoinRequest(JoinRequest other) : this() {
      // Scalars copy by value, and the player list is cloned into its own RepeatedField, so adding
      // or removing entries on the copy does not change the source list.
      sessionID_ = other.sessionID_;
      lobbyID_ = other.lobbyID_;
      playerList_ = other.playerList_.Clone();
      invited_ = other.invited_;
      ispCode_ = other.ispCode_;
      countryCode_ = other.countryCode_;
      ip_ = other.ip_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<JoinRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 6 in the reflection message list; if the schema's message order changes, this
      // index must follow, or reflection-based code such as ToString reads the wrong field layout.
      get { return global::FenteDor.FenteDorReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JoinRequest Clone() {
      return new JoinRequest(this);
    }

    /// <summary>Field number for the "sessionID" field.</summary>
    public const int SessionIDFieldNumber = 1;
    /// <summary>
    /// Field 1 with default 0; because WriteTo omits zero, a receiver cannot tell 0 apart from a
    /// field that was never set.
    /// </summary>
    private ulong sessionID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong SessionID {
      get { return sessionID_; }
      set {
        sessionID_ = value;
      }
    }

    /// <summary>Field number for the "lobbyID" field.</summary>
    public const int LobbyIDFieldNumber = 2;
    private ulong lobbyID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong LobbyID {
      get { return lobbyID_; }
      set {
        lobbyID_ = value;
      }
    }

    /// <summary>Field number for the "playerList" field.</summary>
    public const int PlayerListFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (field 3 &lt;&lt; 3) | wire type 2, so each PlayerInfo goes out as its own
    /// length-prefixed record, one record per list entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::FenteDor.PlayerInfo> _repeated_playerList_codec
        = pb::FieldCodec.ForMessage(26, global::FenteDor.PlayerInfo.Parser);
    /// <summary>
    /// Readonly and created at construction, so PlayerList is never null; callers fill the existing
    /// list instead of assigning a new one.
    /// </summary>
    private readonly pbc::RepeatedField<global::FenteDor.PlayerInfo> playerList_ = new pbc::RepeatedField<global::FenteDor.PlayerInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::FenteDor.PlayerInfo> PlayerList {
      get { return playerList_; }
    }

    /// <summary>Field number for the "invited" field.</summary>
    public const int InvitedFieldNumber = 4;
    /// <summary>
    /// Default false; only true is put on the wire, as tag 32 followed by a single byte.
    /// </summary>
    private bool invited_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Invited {
      get { return invited_; }
      set {
        invited_ = value;
      }
    }

    /// <summary>Field number for the "ispCode" field.</summary>
    public const int IspCodeFieldNumber = 5;
    /// <summary>
    /// Field 5, an int32 varint; negative values are sign-extended to 64 bits on the wire, which
    /// makes them the most expensive to send.
    /// </summary>
    private int ispCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int IspCode {
      get { return ispCode_; }
      set {
        ispCode_ = value;
      }
    }

    /// <summary>Field number for the "countryCode" field.</summary>
    public const int CountryCodeFieldNumber = 6;
    private int countryCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CountryCode {
      get { return countryCode_; }
      set {
        countryCode_ = value;
      }
    }

    /// <summary>Field number for the "ip" field.</summary>
    public const int IpFieldNumber = 7;
    /// <summary>
    /// Field 7, a uint64 varint written under tag 56; the encoded size grows with the magnitude of
    /// the value.
    /// </summary>
    private ulong ip_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong Ip {
      get { return ip_; }
      set {
        ip_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The `as` cast turns null or any other type into null, and the typed overload then reports
      // that case as unequal.
      return Equals(other as JoinRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(JoinRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares values in field-number order and returns false at the first mismatch. Lists
      // compare element by element in order, so the same players in a different order are not
      // equal.
      if (SessionID != other.SessionID) return false;
      if (LobbyID != other.LobbyID) return false;
      if(!playerList_.Equals(other.playerList_)) return false;
      if (Invited != other.Invited) return false;
      if (IspCode != other.IspCode) return false;
      if (CountryCode != other.CountryCode) return false;
      if (Ip != other.Ip) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the non-default fields, in step with Equals, so equal
      // messages hash alike. XOR ignores order, so swapping the values of SessionID and LobbyID
      // gives the same hash.
      int hash = 1;
      if (SessionID != 0UL) hash ^= SessionID.GetHashCode();
      if (LobbyID != 0UL) hash ^= LobbyID.GetHashCode();
      hash ^= playerList_.GetHashCode();
      if (Invited != false) hash ^= Invited.GetHashCode();
      if (IspCode != 0) hash ^= IspCode.GetHashCode();
      if (CountryCode != 0) hash ^= CountryCode.GetHashCode();
      if (Ip != 0UL) hash ^= Ip.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON text through the descriptor for logs and debugging; this text is not the
      // wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in ascending number order, and any scalar at its default is skipped.
      // Example: SessionID 300 writes tag byte 8 (field 1, varint), then 0xAC 0x02.
      if (SessionID != 0UL) {
        output.WriteRawTag(8);
        output.WriteUInt64(SessionID);
      }
      if (LobbyID != 0UL) {
        output.WriteRawTag(16);
        output.WriteUInt64(LobbyID);
      }
      // An empty list writes nothing; otherwise one tag-26 record is written per player, which
      // keeps list order on the wire.
      playerList_.WriteTo(output, _repeated_playerList_codec);
      if (Invited != false) {
        output.WriteRawTag(32);
        output.WriteBool(Invited);
      }
      if (IspCode != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(IspCode);
      }
      if (CountryCode != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(CountryCode);
      }
      if (Ip != 0UL) {
        output.WriteRawTag(56);
        output.WriteUInt64(Ip);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must mirror WriteTo branch for branch, or the length prefix of any enclosing message would
      // disagree with the bytes actually written. Each "1 +" is a one-byte tag, which holds
      // because every field number here is below 16. Example: SessionID 300 adds 1 + 2 = 3.
      int size = 0;
      if (SessionID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(SessionID);
      }
      if (LobbyID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(LobbyID);
      }
      size += playerList_.CalculateSize(_repeated_playerList_codec);
      if (Invited != false) {
        // One tag byte plus one byte for the bool value.
        size += 1 + 1;
      }
      if (IspCode != 0) {
        // A negative IspCode such as -1 costs 1 + 10 = 11 bytes, because int32 negatives are
        // sign-extended to 64 bits before varint encoding.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(IspCode);
      }
      if (CountryCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CountryCode);
      }
      if (Ip != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Ip);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(JoinRequest other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      // Scalars copy only when the source holds a non-default value, so a merge can never reset a
      // field to 0 or false; set the property directly to clear it.
      if (other.SessionID != 0UL) {
        SessionID = other.SessionID;
      }
      if (other.LobbyID != 0UL) {
        LobbyID = other.LobbyID;
      }
      // Appends rather than replaces: merging a message with two players into one with two players
      // leaves four entries, duplicates included.
      playerList_.Add(other.playerList_);
      if (other.Invited != false) {
        Invited = other.Invited;
      }
      if (other.IspCode != 0) {
        IspCode = other.IspCode;
      }
      if (other.CountryCode != 0) {
        CountryCode = other.CountryCode;
      }
      if (other.Ip != 0UL) {
        Ip = other.Ip;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, or at the length limit of an enclosing message,
      // and that ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Tags this class does not know are skipped instead of failing the parse. Because case
          // labels include the wire type, a known field number sent with an unexpected wire type
          // also lands here.
          default:
            input.SkipLastField();
            break;
          // Case labels are full tags, (field << 3) | wire type: 8 is field 1 as a varint. If a
          // scalar appears twice in the input, the last value read wins.
          case 8: {
            SessionID = input.ReadUInt64();
            break;
          }
          case 16: {
            LobbyID = input.ReadUInt64();
            break;
          }
          // Each tag-26 record adds one PlayerInfo, so player entries spread across the input all
          // accumulate in the list.
          case 26: {
            playerList_.AddEntriesFrom(input, _repeated_playerList_codec);
            break;
          }
          case 32: {
            Invited = input.ReadBool();
            break;
          }
          case 40: {
            IspCode = input.ReadInt32();
            break;
          }
          case 48: {
            CountryCode = input.ReadInt32();
            break;
          }
          case 56: {
            Ip = input.ReadUInt64();
            break;
          }
        }
      }
    }
  }

  /// <summary>加入结果响应</summary>
  public sealed class JoinResp : pb::IMessage<JoinResp>
  {
    /// <summary>
    /// Same fresh-instance parser as JoinRequest, producing JoinResp objects.
    /// </summary>
    private static readonly pb::MessageParser<JoinResp> _parser = new pb::MessageParser<JoinResp>(() => new JoinResp());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JoinResp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JoinResp(JoinResp other) : this() {
      // The three player lists and the gate list each get their own RepeatedField. RoomInfo goes
      // through the property and is cloned only when present, so a missing room stays null.
      sessionID_ = other.sessionID_;
      lobbyID_ = other.lobbyID_;
      result_ = other.result_;
      error_ = other.error_;
      playerList_ = other.playerList_.Clone();
      waitPlayerList_ = other.waitPlayerList_.Clone();
      joinPlayerList_ = other.joinPlayerList_.Clone();
      RoomInfo = other.roomInfo_ != null ? other.RoomInfo.Clone() : null;
      levelGateInfo_ = other.levelGateInfo_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<JoinResp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::FenteDor.FenteDorReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JoinResp Clone() {
      return new JoinResp(this);
    }

    /// <summary>Field number for the "sessionID" field.</summary>
    public const int SessionIDFieldNumber = 1;
    private ulong sessionID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong SessionID {
      get { return sessionID_; }
      set {
        sessionID_ = value;
      }
    }

    /// <summary>Field number for the "lobbyID" field.</summary>
    public const int LobbyIDFieldNumber = 2;
    private ulong lobbyID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong LobbyID {
      get { return lobbyID_; }
      set {
        lobbyID_ = value;
      }
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 3;
    /// <summary>
    /// Field 3, a plain int written under tag 24; 0 is the default and is never sent.
    /// </summary>
    private int result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "error" field.</summary>
    public const int ErrorFieldNumber = 4;
    /// <summary>
    /// Starts as an empty string, and the setter throws ArgumentNullException on null. Error is
    /// therefore never null, and the Length checks in GetHashCode, WriteTo, CalculateSize and
    /// MergeFrom need no null test.
    /// </summary>
    private string error_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Error {
      get { return error_; }
      set {
        error_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "playerList" field.</summary>
    public const int PlayerListFieldNumber = 5;
    /// <summary>
    /// Tag 42 is (5 &lt;&lt; 3) | 2; the wait and join lists use 50 and 58 the same way. The three
    /// lists share the PlayerInfo type but stay apart on the wire by tag.
    /// </summary>
    private static readonly pb::FieldCodec<global::FenteDor.PlayerInfo> _repeated_playerList_codec
        = pb::FieldCodec.ForMessage(42, global::FenteDor.PlayerInfo.Parser);
    private readonly pbc::RepeatedField<global::FenteDor.PlayerInfo> playerList_ = new pbc::RepeatedField<global::FenteDor.PlayerInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::FenteDor.PlayerInfo> PlayerList {
      get { return playerList_; }
    }

    /// <summary>Field number for the "waitPlayerList" field.</summary>
    public const int WaitPlayerListFieldNumber = 6;
    private static readonly pb::FieldCodec<global::FenteDor.PlayerInfo> _repeated_waitPlayerList_codec
        = pb::FieldCodec.ForMessage(50, global::FenteDor.PlayerInfo.Parser);
    private readonly pbc::RepeatedField<global::FenteDor.PlayerInfo> waitPlayerList_ = new pbc::RepeatedField<global::FenteDor.PlayerInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::FenteDor.PlayerInfo> WaitPlayerList {
      get { return waitPlayerList_; }
    }

    /// <summary>Field number for the "joinPlayerList" field.</summary>
    public const int JoinPlayerListFieldNumber = 7;
    private static readonly pb::FieldCodec<global::FenteDor.PlayerInfo> _repeated_joinPlayerList_codec
        = pb::FieldCodec.ForMessage(58, global::FenteDor.PlayerInfo.Parser);
    private readonly pbc::RepeatedField<global::FenteDor.PlayerInfo> joinPlayerList_ = new pbc::RepeatedField<global::FenteDor.PlayerInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::FenteDor.PlayerInfo> JoinPlayerList {
      get { return joinPlayerList_; }
    }

    /// <summary>Field number for the "roomInfo" field.</summary>
    public const int RoomInfoFieldNumber = 8;
    /// <summary>
    /// Null means absent. Presence, not content, decides whether it is written: an empty RoomStatus
    /// still goes out as tag 66 with a zero length.
    /// </summary>
    private global::FenteDor.RoomStatus roomInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::FenteDor.RoomStatus RoomInfo {
      get { return roomInfo_; }
      set {
        roomInfo_ = value;
      }
    }

    /// <summary>Field number for the "levelGateInfo" field.</summary>
    public const int LevelGateInfoFieldNumber = 9;
    /// <summary>
    /// ForInt32 with tag 74 (wire type 2) is a packed codec, so all gate values go out in one
    /// length-prefixed block; for example, [1, 2] is written as 74, 2, 1, 2.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_levelGateInfo_codec
        = pb::FieldCodec.ForInt32(74);
    private readonly pbc::RepeatedField<int> levelGateInfo_ = new pbc::RepeatedField<int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<int> LevelGateInfo {
      get { return levelGateInfo_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as JoinResp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(JoinResp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SessionID != other.SessionID) return false;
      if (LobbyID != other.LobbyID) return false;
      if (Result != other.Result) return false;
      // String `!=` compares characters ordinally, not references.
      if (Error != other.Error) return false;
      if(!playerList_.Equals(other.playerList_)) return false;
      if(!waitPlayerList_.Equals(other.waitPlayerList_)) return false;
      if(!joinPlayerList_.Equals(other.joinPlayerList_)) return false;
      // object.Equals handles null on either side: two nulls are equal, one null is not, and
      // otherwise RoomStatus's own Equals decides.
      if (!object.Equals(RoomInfo, other.RoomInfo)) return false;
      if(!levelGateInfo_.Equals(other.levelGateInfo_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (SessionID != 0UL) hash ^= SessionID.GetHashCode();
      if (LobbyID != 0UL) hash ^= LobbyID.GetHashCode();
      if (Result != 0) hash ^= Result.GetHashCode();
      if (Error.Length != 0) hash ^= Error.GetHashCode();
      // List hashes depend on their contents, so changing any player entry changes this message's
      // hash.
      hash ^= playerList_.GetHashCode();
      hash ^= waitPlayerList_.GetHashCode();
      hash ^= joinPlayerList_.GetHashCode();
      if (roomInfo_ != null) hash ^= RoomInfo.GetHashCode();
      hash ^= levelGateInfo_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (SessionID != 0UL) {
        output.WriteRawTag(8);
        output.WriteUInt64(SessionID);
      }
      if (LobbyID != 0UL) {
        output.WriteRawTag(16);
        output.WriteUInt64(LobbyID);
      }
      // Tag 24 is field 3 as a varint.
      if (Result != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Result);
      }
      if (Error.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Error);
      }
      playerList_.WriteTo(output, _repeated_playerList_codec);
      waitPlayerList_.WriteTo(output, _repeated_waitPlayerList_codec);
      joinPlayerList_.WriteTo(output, _repeated_joinPlayerList_codec);
      if (roomInfo_ != null) {
        output.WriteRawTag(66);
        // WriteMessage writes the nested size and then its bytes, so RoomStatus must report its
        // size correctly or the rest of the stream misaligns.
        output.WriteMessage(RoomInfo);
      }
      // The gate list goes last as one packed block under tag 74; an empty list writes nothing.
      levelGateInfo_.WriteTo(output, _repeated_levelGateInfo_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (SessionID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(SessionID);
      }
      if (LobbyID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(LobbyID);
      }
      if (Result != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
      }
      if (Error.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Error);
      }
      size += playerList_.CalculateSize(_repeated_playerList_codec);
      size += waitPlayerList_.CalculateSize(_repeated_waitPlayerList_codec);
      size += joinPlayerList_.CalculateSize(_repeated_joinPlayerList_codec);
      if (roomInfo_ != null) {
        // Tag byte, plus the nested length prefix and body as computed by ComputeMessageSize.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RoomInfo);
      }
      size += levelGateInfo_.CalculateSize(_repeated_levelGateInfo_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(JoinResp other) {
      if (other == null) {
        return;
      }
      if (other.SessionID != 0UL) {
        SessionID = other.SessionID;
      }
      if (other.LobbyID != 0UL) {
        LobbyID = other.LobbyID;
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      // An empty Error in the source leaves this Error unchanged, so a merge cannot blank an
      // existing error text.
      if (other.Error.Length != 0) {
        Error = other.Error;
      }
      playerList_.Add(other.playerList_);
      waitPlayerList_.Add(other.waitPlayerList_);
      joinPlayerList_.Add(other.joinPlayerList_);
      // The room status is merged field by field into the existing one rather than replaced; a
      // missing one is created first so the merge has a target.
      if (other.roomInfo_ != null) {
        if (roomInfo_ == null) {
          roomInfo_ = new global::FenteDor.RoomStatus();
        }
        RoomInfo.MergeFrom(other.RoomInfo);
      }
      // Gate values append after any already held, so merging two responses concatenates their
      // gate lists.
      levelGateInfo_.Add(other.levelGateInfo_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            SessionID = input.ReadUInt64();
            break;
          }
          case 16: {
            LobbyID = input.ReadUInt64();
            break;
          }
          case 24: {
            Result = input.ReadInt32();
            break;
          }
          case 34: {
            Error = input.ReadString();
            break;
          }
          case 42: {
            playerList_.AddEntriesFrom(input, _repeated_playerList_codec);
            break;
          }
          case 50: {
            waitPlayerList_.AddEntriesFrom(input, _repeated_waitPlayerList_codec);
            break;
          }
          case 58: {
            joinPlayerList_.AddEntriesFrom(input, _repeated_joinPlayerList_codec);
            break;
          }
          // A second tag-66 record merges into the same RoomStatus instead of replacing it,
          // matching the behaviour of MergeFrom(JoinResp).
          case 66: {
            if (roomInfo_ == null) {
              roomInfo_ = new global::FenteDor.RoomStatus();
            }
            input.ReadMessage(roomInfo_);
            break;
          }
          // Both encodings of field 9 are accepted: 74 is a packed block, and 72 (field 9, varint)
          // is a single unpacked value. AddEntriesFrom handles either, so senders that do not pack
          // still parse.
          case 74:
          case 72: {
            levelGateInfo_.AddEntriesFrom(input, _repeated_levelGateInfo_codec);
            break;
          }
        }
      }
    }
  }

  /// <summary>顶替加入其他本地玩家</summary>
  public sealed class AddLocalPlayerReq : pb::IMessage<AddLocalPlayerReq>
  {
    /// <summary>
    /// Same fresh-instance parser pattern, producing AddLocalPlayerReq objects.
    /// </summary>
    private static readonly pb::MessageParser<AddLocalPlayerReq> _parser = new pb::MessageParser<AddLocalPlayerReq>(() => new AddLocalPlayerReq());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AddLocalPlayerReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AddLocalPlayerReq(AddLocalPlayerReq other) : this() {
      // Both fields are plain values, so the copy shares no state with its source.
      sessionID_ = other.sessionID_;
      localID_ = other.localID_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AddLocalPlayerReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::FenteDor.FenteDorReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AddLocalPlayerReq Clone() {
      return new AddLocalPlayerReq(this);
    }

    /// <summary>Field number for the "sessionID" field.</summary>
    public const int SessionIDFieldNumber = 1;
    private ulong sessionID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong SessionID {
      get { return sessionID_; }
      set {
        sessionID_ = value;
      }
    }

    /// <summary>Field number for the "localID" field.</summary>
    public const int LocalIDFieldNumber = 2;
    /// <summary>
    /// Field 2, an int32; 0 is the default and is not written, so on receipt a LocalID of 0 cannot
    /// be told apart from an unset one.
    /// </summary>
    private int localID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int LocalID {
      get { return localID_; }
      set {
        localID_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as AddLocalPlayerReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AddLocalPlayerReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SessionID != other.SessionID) return false;
      if (LocalID != other.LocalID) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Same scheme as the other messages: start at 1 and XOR in only the non-default fields.
      if (SessionID != 0UL) hash ^= SessionID.GetHashCode();
      if (LocalID != 0) hash ^= LocalID.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (SessionID != 0UL) {
        output.WriteRawTag(8);
        output.WriteUInt64(SessionID);
      }
      // Tag 16 is field 2 as a varint, and it is written only for a non-zero LocalID.
      if (LocalID != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(LocalID);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // A message with both fields at their defaults has size 0; LocalID 1 alone adds 1 + 1 = 2
      // bytes.
      int size = 0;
      if (SessionID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(SessionID);
      }
      if (LocalID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(LocalID);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AddLocalPlayerReq other) {
      if (other == null) {
        return;
      }
      if (other.SessionID != 0UL) {
        SessionID = other.SessionID;
      }
      // The same non-default rule as the other merges: a source LocalID of 0 leaves this one
      // unchanged.
      if (other.LocalID != 0) {
        LocalID = other.LocalID;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            SessionID = input.ReadUInt64();
            break;
          }
          // Only field 2 as a varint is read here; any other tag, including field 2 with another
          // wire type, falls to the default branch and is skipped.
          case 16: {
            LocalID = input.ReadInt32();
            break;
          }
        }
      }
    }
  }
}
#pragma warning restore 1591, 0612, 3021
#endregion
