/*
 * Defines four protobuf message classes whose fields are all scalars, each stored in a private
 * field behind a plain property. To serialize, CalculateSize gives the byte count and WriteTo
 * emits each field that differs from its zero default as a tag followed by a varint. To parse, the
 * static Parser builds an empty instance and MergeFrom(CodedInputStream) fills it tag by tag.
 * Equality, hashing, cloning and message-to-message merging all walk the same field list, so a new
 * field must be added to every one of these members together. Descriptor links each class to its
 * entry in the shared FenteDorReflection descriptor.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace FenteDor {

#region Messages
/// <summary>
/// Carries one unsigned 64-bit Uid. An instance whose Uid is 0 serializes to zero bytes, so on the
/// wire it looks the same as an empty message.
/// </summary>
public sealed class CancelMatch : pb::IMessage<CancelMatch> {
  /// <summary>
  /// Shared parser whose factory creates a fresh empty CancelMatch for each parse, which is then
  /// filled by MergeFrom(CodedInputStream).
  /// </summary>
  private static readonly pb::MessageParser<CancelMatch> _parser = new pb::MessageParser<CancelMatch>(() => new CancelMatch());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CancelMatch() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CancelMatch(CancelMatch other) : this() {
    // Copying the backing field is a full copy because the only field is a value type, so the
    // clone shares no state with its source.
    uid_ = other.uid_;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<CancelMatch> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 30 selects this type from the shared descriptor's message list. It must match the
    // type's position there, because JSON formatting and reflection read fields through it.
    get { return global::FenteDor.FenteDorReflection.Descriptor.MessageTypes[30]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CancelMatch Clone() {
    return new CancelMatch(this);
  }

  /// <summary>Field number for the "uid" field.</summary>
  public const int UidFieldNumber = 1;
  private ulong uid_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ulong Uid {
    get { return uid_; }
    set {
      uid_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    // The as cast turns null, or any object that is not a CancelMatch, into null, which the typed
    // overload reports as not equal.
    return Equals(other as CancelMatch);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(CancelMatch other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Uid != other.Uid) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // The hash starts at 1 and XORs in each non-default field, so Uid 0 hashes to 1. Skipping
    // defaults keeps the hashes of any two messages that Equals calls equal the same.
    if (Uid != 0UL) hash ^= Uid.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (Uid != 0UL) {
      // Tag 8 is field number 1 shifted left three bits with wire type 0 (varint). A zero Uid is
      // omitted entirely, and readers see 0 because the field is absent.
      output.WriteRawTag(8);
      output.WriteUInt64(Uid);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Uid != 0UL) {
      // One tag byte plus the varint length of the value. For example, Uid 300 needs 2 varint
      // bytes, giving 3. Uid 0 adds nothing, which matches WriteTo.
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Uid);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(CancelMatch other) {
    if (other == null) {
      return;
    }
    // Only a non-zero source Uid overwrites this one, so merging from a message with Uid 0 leaves
    // the current value in place.
    if (other.Uid != 0UL) {
      Uid = other.Uid;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 once the input is used up, which ends the loop. Empty input leaves every
    // field at its default.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unknown tags are skipped and their data dropped instead of failing the parse. This
          // includes field 1 sent with a different wire type, since its tag is not 8.
          input.SkipLastField();
          break;
        case 8: {
          // If the tag appears more than once, the last value wins. Unlike MergeFrom(CancelMatch),
          // an explicit 0 on the wire does overwrite the current value.
          Uid = input.ReadUInt64();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Holds an unsigned 64-bit TargetID and two signed 32-bit values, LocalID and Scale. Each is sent
/// only when non-zero.
/// </summary>
public sealed class ScaleChangeEvent : pb::IMessage<ScaleChangeEvent> {
  private static readonly pb::MessageParser<ScaleChangeEvent> _parser = new pb::MessageParser<ScaleChangeEvent>(() => new ScaleChangeEvent());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ScaleChangeEvent() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ScaleChangeEvent(ScaleChangeEvent other) : this() {
    targetID_ = other.targetID_;
    localID_ = other.localID_;
    scale_ = other.scale_;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<ScaleChangeEvent> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 31 in the same descriptor list; it must stay aligned with this type's position there.
    get { return global::FenteDor.FenteDorReflection.Descriptor.MessageTypes[31]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ScaleChangeEvent Clone() {
    return new ScaleChangeEvent(this);
  }

  /// <summary>Field number for the "targetID" field.</summary>
  public const int TargetIDFieldNumber = 1;
  private ulong targetID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ulong TargetID {
    get { return targetID_; }
    set {
      targetID_ = value;
    }
  }

  /// <summary>Field number for the "localID" field.</summary>
  public const int LocalIDFieldNumber = 2;
  private int localID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int LocalID {
    get { return localID_; }
    set {
      localID_ = value;
    }
  }

  /// <summary>Field number for the "scale" field.</summary>
  public const int ScaleFieldNumber = 3;
  private int scale_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Scale {
    get { return scale_; }
    set {
      scale_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as ScaleChangeEvent);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(ScaleChangeEvent other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares every field by value in declaration order and returns false at the first
    // difference.
    if (TargetID != other.TargetID) return false;
    if (LocalID != other.LocalID) return false;
    if (Scale != other.Scale) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (TargetID != 0UL) hash ^= TargetID.GetHashCode();
    if (LocalID != 0) hash ^= LocalID.GetHashCode();
    // int.GetHashCode returns the value itself. So TargetID 0, LocalID 5 and Scale 0 hash to 1 ^ 5
    // = 4.
    if (Scale != 0) hash ^= Scale.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (TargetID != 0UL) {
      // Fields go out in ascending field-number order with tags 8, 16 and 24, each being the field
      // number shifted left three bits with varint wire type 0.
      output.WriteRawTag(8);
      output.WriteUInt64(TargetID);
    }
    if (LocalID != 0) {
      output.WriteRawTag(16);
      // WriteInt32 sign-extends a negative value to 64 bits, so any negative LocalID or Scale
      // takes 10 varint bytes.
      output.WriteInt32(LocalID);
    }
    if (Scale != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(Scale);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (TargetID != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(TargetID);
    }
    if (LocalID != 0) {
      // Each signed field costs one tag byte plus ComputeInt32Size. Scale 2 gives 1 + 1 = 2 and
      // Scale -1 gives 1 + 10 = 11. TargetID 1, LocalID 0 and Scale 2 total 2 + 0 + 2 = 4 bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(LocalID);
    }
    if (Scale != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Scale);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(ScaleChangeEvent other) {
    if (other == null) {
      return;
    }
    // Each field merges on its own, so a source with only Scale set changes Scale and keeps this
    // TargetID and LocalID.
    if (other.TargetID != 0UL) {
      TargetID = other.TargetID;
    }
    if (other.LocalID != 0) {
      LocalID = other.LocalID;
    }
    if (other.Scale != 0) {
      Scale = other.Scale;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          input.SkipLastField();
          break;
        case 8: {
          TargetID = input.ReadUInt64();
          break;
        }
        // Cases may arrive in any order on the wire. Each read replaces the current value of its
        // own field, and a zero read here does clear LocalID.
        case 16: {
          LocalID = input.ReadInt32();
          break;
        }
        case 24: {
          Scale = input.ReadInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Pairs an unsigned 64-bit FrogID with a Jump flag. Jump false is the default and is never
/// written.
/// </summary>
public sealed class FrogJump : pb::IMessage<FrogJump> {
  private static readonly pb::MessageParser<FrogJump> _parser = new pb::MessageParser<FrogJump>(() => new FrogJump());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public FrogJump() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public FrogJump(FrogJump other) : this() {
    frogID_ = other.frogID_;
    // Both fields are value types, so copying them makes the clone fully independent of the
    // source.
    jump_ = other.jump_;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<FrogJump> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 32 in the shared descriptor list must match this type's position there.
    get { return global::FenteDor.FenteDorReflection.Descriptor.MessageTypes[32]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public FrogJump Clone() {
    return new FrogJump(this);
  }

  /// <summary>Field number for the "frogID" field.</summary>
  public const int FrogIDFieldNumber = 1;
  private ulong frogID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ulong FrogID {
    get { return frogID_; }
    set {
      frogID_ = value;
    }
  }

  /// <summary>Field number for the "jump" field.</summary>
  public const int JumpFieldNumber = 2;
  private bool jump_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Jump {
    get { return jump_; }
    set {
      jump_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as FrogJump);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(FrogJump other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (FrogID != other.FrogID) return false;
    if (Jump != other.Jump) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (FrogID != 0UL) hash ^= FrogID.GetHashCode();
    // Boolean.GetHashCode gives 1 for true, so FrogID 0 with Jump true hashes to 1 ^ 1 = 0.
    if (Jump != false) hash ^= Jump.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (FrogID != 0UL) {
      output.WriteRawTag(8);
      output.WriteUInt64(FrogID);
    }
    if (Jump != false) {
      // Tag 16 is field 2 with varint wire type. Only true is written, so an absent field reads
      // back as false.
      output.WriteRawTag(16);
      output.WriteBool(Jump);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (FrogID != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(FrogID);
    }
    if (Jump != false) {
      // A bool always encodes as a single varint byte, so the size is a fixed 1 tag byte plus 1
      // value byte rather than a computed length.
      size += 1 + 1;
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(FrogJump other) {
    if (other == null) {
      return;
    }
    if (other.FrogID != 0UL) {
      FrogID = other.FrogID;
    }
    // Only a true source value is copied, so merging can set Jump but can never clear it back to
    // false.
    if (other.Jump != false) {
      Jump = other.Jump;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          input.SkipLastField();
          break;
        case 8: {
          FrogID = input.ReadUInt64();
          break;
        }
        case 16: {
          // ReadBool reads a varint and treats any non-zero value as true.
          Jump = input.ReadBool();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Holds an unsigned 64-bit DiceID, an IsPlay flag and a signed 32-bit Result. Zero and false are
/// the defaults and are not sent.
/// </summary>
public sealed class DiceResult : pb::IMessage<DiceResult> {
  private static readonly pb::MessageParser<DiceResult> _parser = new pb::MessageParser<DiceResult>(() => new DiceResult());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DiceResult() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DiceResult(DiceResult other) : this() {
    diceID_ = other.diceID_;
    isPlay_ = other.isPlay_;
    // All three fields are value types, so the copy constructor yields an independent clone.
    result_ = other.result_;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DiceResult> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 33 in the shared descriptor list ties this class to its field definitions for
    // reflection and JSON output.
    get { return global::FenteDor.FenteDorReflection.Descriptor.MessageTypes[33]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DiceResult Clone() {
    return new DiceResult(this);
  }

  /// <summary>Field number for the "diceID" field.</summary>
  public const int DiceIDFieldNumber = 1;
  private ulong diceID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ulong DiceID {
    get { return diceID_; }
    set {
      diceID_ = value;
    }
  }

  /// <summary>Field number for the "isPlay" field.</summary>
  public const int IsPlayFieldNumber = 2;
  private bool isPlay_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool IsPlay {
    get { return isPlay_; }
    set {
      isPlay_ = value;
    }
  }

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 3;
  private int result_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as DiceResult);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DiceResult other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (DiceID != other.DiceID) return false;
    // Both the flag and the result must match. Two rolls of the same DiceID that differ only in
    // IsPlay are unequal.
    if (IsPlay != other.IsPlay) return false;
    if (Result != other.Result) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (DiceID != 0UL) hash ^= DiceID.GetHashCode();
    if (IsPlay != false) hash ^= IsPlay.GetHashCode();
    // Traced example: DiceID 0, IsPlay true and Result 6 give 1 ^ 1 ^ 6 = 6.
    if (Result != 0) hash ^= Result.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (DiceID != 0UL) {
      output.WriteRawTag(8);
      output.WriteUInt64(DiceID);
    }
    if (IsPlay != false) {
      output.WriteRawTag(16);
      output.WriteBool(IsPlay);
    }
    if (Result != 0) {
      output.WriteRawTag(24);
      // A negative Result is sign-extended and takes 10 varint bytes after the tag 24.
      output.WriteInt32(Result);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (DiceID != 0UL) {
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(DiceID);
    }
    if (IsPlay != false) {
      // For DiceID 1, IsPlay true and Result 6, each field costs 1 tag byte plus 1 value byte, so
      // the message totals 6 bytes.
      size += 1 + 1;
    }
    if (Result != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(DiceResult other) {
    if (other == null) {
      return;
    }
    if (other.DiceID != 0UL) {
      DiceID = other.DiceID;
    }
    if (other.IsPlay != false) {
      IsPlay = other.IsPlay;
    }
    // If this message holds Result 4 and the source holds Result 0, Result stays 4. Merging cannot
    // reset any field to its default.
    if (other.Result != 0) {
      Result = other.Result;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          input.SkipLastField();
          break;
        case 8: {
          // Stream merging replaces values in place, so parsing into an instance that already
          // holds data keeps any field that the input does not mention.
          DiceID = input.ReadUInt64();
          break;
        }
        case 16: {
          IsPlay = input.ReadBool();
          break;
        }
        case 24: {
          Result = input.ReadInt32();
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
