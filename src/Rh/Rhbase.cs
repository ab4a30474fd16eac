/*
 * Registers the protocol buffer descriptor for three message types and implements one of them,
 * UserInfo. UserInfo is a player profile with an id, a nickname, a level, a cap string, a money
 * amount and an avatar string. RhbaseReflection builds the descriptor once in its static
 * constructor from an embedded serialized form, then binds UserInfo, MapBriefInfo and RoomDetail
 * to it by position. UserInfo.Descriptor reads entry 0 of that descriptor. UserInfo follows the
 * usual cycle of setting properties, calling CalculateSize, calling WriteTo, and then using Parser
 * or MergeFrom to read back.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Rh {

  /// <summary>Holder for reflection information generated from rhbase.proto</summary>
  public static partial class RhbaseReflection {

    #region Descriptor
    /// <summary>File descriptor for rhbase.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime runs the static constructor before the first use of this class, so by the time
      // this getter runs, descriptor is already assigned.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static RhbaseReflection() {
      // The descriptor bytes are stored as Base64 pieces, joined with string.Concat and then
      // decoded. They must remain a valid serialized file descriptor whose messages are listed in
      // the same order as the type table below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxyaGJhc2UucHJvdG8SAnJoImAKCFVzZXJJbmZvEgsKA3VpZBgBIAEoCRIM",
            "CgRuaWNrGAIgASgJEg0KBWxldmVsGAMgASgFEgsKA2NhcBgEIAEoCRINCgVt",
            "b25leRgFIAEoAxIOCgZhdmF0YXIYBiABKAkiaQoMTWFwQnJpZWZJbmZvEgwK",
            "BG5hbWUYASABKAkSDwoHY3JlYXRvchgCIAEoCRIMCgRkZXNjGAQgASgJEhAK",
            "CG1heGNvdW50GAUgASgJEg0KBXRodW1iGAYgASgJEgsKA3VybBgHIAEoCSJq",
            "CgpSb29tRGV0YWlsEgoKAmlkGAEgASgJEg8KB2NyZWF0b3IYAiABKAkSDAoE",
            "bmFtZRgDIAEoCRIMCgRnYW1lGAQgASgJEiMKCW1hcGRldGFpbBgFIAEoCzIQ",
            "LnJoLk1hcEJyaWVmSW5mb2IGcHJvdG8z"));
      // The empty array passes no dependency descriptors. Each GeneratedClrTypeInfo binds a class,
      // its parser and its property names to a descriptor message by position, and the names pair
      // with that message's fields in order. Reordering either list mismatches reflection and JSON
      // output.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Rh.UserInfo), global::Rh.UserInfo.Parser, new[]{ "Uid", "Nick", "Level", "Cap", "Money", "Avatar" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Rh.MapBriefInfo), global::Rh.MapBriefInfo.Parser, new[]{ "Name", "Creator", "Desc", "Maxcount", "Thumb", "Url" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Rh.RoomDetail), global::Rh.RoomDetail.Parser, new[]{ "Id", "Creator", "Name", "Game", "Mapdetail" }, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// 角色基础信息
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class UserInfo : pb::IMessage<UserInfo> {
    /// <summary>
    /// Each parse starts from a fresh UserInfo made by this factory, so parsed profiles share no
    /// state.
    /// </summary>
    private static readonly pb::MessageParser<UserInfo> _parser = new pb::MessageParser<UserInfo>(() => new UserInfo());

    /// <summary>
    /// String fields start empty rather than null. Their setters keep it that way, so the Length
    /// checks below never meet null.
    /// </summary>
    private string uid_ = "";
    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    private string nick_ = "";
    /// <summary>Field number for the "nick" field.</summary>
    public const int NickFieldNumber = 2;
    /// <summary>
    /// Level is a signed 32-bit value and Money is a signed 64-bit value; both default to 0.
    /// </summary>
    private int level_;
    /// <summary>Field number for the "level" field.</summary>
    public const int LevelFieldNumber = 3;
    private string cap_ = "";
    /// <summary>Field number for the "cap" field.</summary>
    public const int CapFieldNumber = 4;
    private long money_;
    /// <summary>Field number for the "money" field.</summary>
    public const int MoneyFieldNumber = 5;
    private string avatar_ = "";
    /// <summary>Field number for the "avatar" field.</summary>
    public const int AvatarFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public UserInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public UserInfo(UserInfo other) : this() {
      uid_ = other.uid_;
      // Every field is either a value type or an immutable string, so this member-wise copy is
      // already independent of the source.
      nick_ = other.nick_;
      level_ = other.level_;
      cap_ = other.cap_;
      money_ = other.money_;
      avatar_ = other.avatar_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<UserInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Entry 0 matches UserInfo's first place in the type table of the static constructor above.
      get { return global::Rh.RhbaseReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public UserInfo Clone() {
      return new UserInfo(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Uid {
      get { return uid_; }
      set {
        // Null throws ArgumentNullException. Assign an empty string to clear the field.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Nick {
      get { return nick_; }
      set {
        nick_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Cap {
      get { return cap_; }
      set {
        cap_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long Money {
      get { return money_; }
      set {
        money_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Avatar {
      get { return avatar_; }
      set {
        avatar_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as UserInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(UserInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // All six fields must match, and string fields are compared ordinally.
      if (Uid != other.Uid) return false;
      if (Nick != other.Nick) return false;
      if (Level != other.Level) return false;
      if (Cap != other.Cap) return false;
      if (Money != other.Money) return false;
      if (Avatar != other.Avatar) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Nick.Length != 0) hash ^= Nick.GetHashCode();
      // Fields at their default values are left out of the hash. Because XOR does not depend on
      // order, equal profiles hash alike.
      if (Level != 0) hash ^= Level.GetHashCode();
      if (Cap.Length != 0) hash ^= Cap.GetHashCode();
      if (Money != 0L) hash ^= Money.GetHashCode();
      if (Avatar.Length != 0) hash ^= Avatar.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each tag equals field number × 8 + wire type. Here 10, 18, 34 and 50 are string fields 1,
      // 2, 4 and 6 (wire type 2), while 24 and 40 are varint fields 3 and 5. Empty strings are
      // skipped.
      if (Uid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (Nick.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Nick);
      }
      // WriteInt32 sign-extends, so a negative Level such as -1 takes 10 varint bytes.
      if (Level != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Level);
      }
      if (Cap.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Cap);
      }
      // Money is written as a plain varint rather than a zigzag one, so any negative amount takes
      // 10 bytes.
      if (Money != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(Money);
      }
      if (Avatar.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Avatar);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Worked size for Uid = "u1", Level = 300 and everything else at its default: Uid takes 1
      // tag + 1 length + 2 bytes, which is 4. The value 300 needs a 2-byte varint, so Level takes
      // 1 + 2 = 3. The total is 7.
      int size = 0;
      if (Uid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Nick.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Nick);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
      }
      if (Cap.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Cap);
      }
      if (Money != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Money);
      }
      if (Avatar.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Avatar);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(UserInfo other) {
      if (other == null) {
        return;
      }
      // Only non-default fields are copied, so merging can update a profile but cannot reset Nick
      // to empty or Money to 0.
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.Nick.Length != 0) {
        Nick = other.Nick;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      if (other.Cap.Length != 0) {
        Cap = other.Cap;
      }
      if (other.Money != 0L) {
        Money = other.Money;
      }
      if (other.Avatar.Length != 0) {
        Avatar = other.Avatar;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop runs until ReadTag returns 0 at the end of the input. Unknown tags are skipped
      // and discarded, and a repeated tag overwrites the earlier value.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 18: {
            Nick = input.ReadString();
            break;
          }
          case 24: {
            Level = input.ReadInt32();
            break;
          }
          case 34: {
            Cap = input.ReadString();
            break;
          }
          case 40: {
            Money = input.ReadInt64();
            break;
          }
          case 50: {
            Avatar = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
