/*
 * Defines a request that forwards payloads and the reply to that request, both in the protocol
 * buffer wire format. DeliverMsg names a sender (Uid) and a recipient (Touid) as strings and
 * carries a list of Pw.Any payloads. DeliverMsgResp returns an integer Result and an Error text.
 * Both types follow the same cycle: set the properties, call CalculateSize for the byte count,
 * call WriteTo to encode, and use Parser or MergeFrom(CodedInputStream) to decode. Neither type
 * holds an id that would match a reply to its request.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Rh {

  /// <summary>
  /// 转发消息
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class DeliverMsg : pb::IMessage<DeliverMsg> {
    private static readonly pb::MessageParser<DeliverMsg> _parser = new pb::MessageParser<DeliverMsg>(() => new DeliverMsg());

    /// <summary>
    /// Tag 26 is field 3, length-delimited. Each payload is written as a separate tagged Pw.Any
    /// message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Pw.Any> _repeated_data_codec
        = pb::FieldCodec.ForMessage(26, global::Pw.Any.Parser);
    /// <summary>
    /// Both ids start as empty strings, not null. The setters reject null, so the getters never
    /// return null.
    /// </summary>
    private string uid_ = "";
    private string touid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DeliverMsg() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DeliverMsg(DeliverMsg other) : this() {
      uid_ = other.uid_;
      touid_ = other.touid_;
      // Strings are immutable and can be shared, but Data gets a new list, so appending to the
      // copy does not touch the original.
      data_ = other.data_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<DeliverMsg> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 21 ties this class to its entry in RhReflection's descriptor list. JSON output in
      // ToString uses the field names from that entry.
      get { return global::Rh.RhReflection.Descriptor.MessageTypes[21]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DeliverMsg Clone() {
      return new DeliverMsg(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Uid {
      get { return uid_; }
      set {
        // CheckNotNull throws ArgumentNullException for null. The way to clear an id is to assign
        // an empty string, which then is not written at all.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "touid" field.</summary>
    public const int TouidFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Touid {
      get { return touid_; }
      set {
        touid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "data" field.</summary>
    public const int DataFieldNumber = 3;
    private readonly pbc::RepeatedField<global::Pw.Any> data_ = new pbc::RepeatedField<global::Pw.Any>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::Pw.Any> Data {
      get { return data_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as DeliverMsg);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(DeliverMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String comparison here is ordinal and case-sensitive, so "A" and "a" are different
      // senders.
      if (Uid != other.Uid) return false;
      if (Touid != other.Touid) return false;
      if(!data_.Equals(other.data_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Touid.Length != 0) hash ^= Touid.GetHashCode();
      hash ^= data_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 10 is field 1, length-delimited. An empty Uid is skipped, so a reader sees it as the
      // empty default.
      if (Uid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (Touid.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Touid);
      }
      data_.WriteTo(output, _repeated_data_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        // ComputeStringSize covers the length prefix plus the UTF-8 bytes. For Uid = "ab" that is
        // 1 + 2 = 3, plus 1 tag byte, giving 4. A non-ASCII character such as "é" counts as 2
        // bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Touid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Touid);
      }
      size += data_.CalculateSize(_repeated_data_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(DeliverMsg other) {
      if (other == null) {
        return;
      }
      // An empty sender or recipient in the other message never overwrites a value already set
      // here.
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.Touid.Length != 0) {
        Touid = other.Touid;
      }
      // Payloads from the other message are appended after the existing ones; they do not replace
      // them.
      data_.Add(other.data_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          // If the same string tag appears twice, the later value wins, because each read simply
          // reassigns the property.
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 18: {
            Touid = input.ReadString();
            break;
          }
          case 26: {
            data_.AddEntriesFrom(input, _repeated_data_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 返回消息转发结果的状态
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class DeliverMsgResp : pb::IMessage<DeliverMsgResp> {
    private static readonly pb::MessageParser<DeliverMsgResp> _parser = new pb::MessageParser<DeliverMsgResp>(() => new DeliverMsgResp());

    /// <summary>
    /// Result defaults to 0, and 0 is never written. A reply carrying 0 and a reply with no result
    /// therefore decode identically.
    /// </summary>
    private int result_;
    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    private string error_ = "";
    /// <summary>Field number for the "error" field.</summary>
    public const int ErrorFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DeliverMsgResp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DeliverMsgResp(DeliverMsgResp other) : this() {
      result_ = other.result_;
      error_ = other.error_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<DeliverMsgResp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 22 in RhReflection's descriptor list must describe the result and error fields in
      // this order.
      get { return global::Rh.RhReflection.Descriptor.MessageTypes[22]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public DeliverMsgResp Clone() {
      return new DeliverMsgResp(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Error {
      get { return error_; }
      set {
        // Null is rejected with ArgumentNullException. An empty Error means no error text and is
        // left off the wire.
        error_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as DeliverMsgResp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(DeliverMsgResp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      if (Error != other.Error) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Default values are skipped. Together with XOR, this gives replies that compare equal the
      // same hash.
      if (Result != 0) hash ^= Result.GetHashCode();
      if (Error.Length != 0) hash ^= Error.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 8 is field 1 as a varint. WriteInt32 sign-extends negative values, so any negative
      // Result costs 10 bytes.
      if (Result != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Result);
      }
      if (Error.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Error);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Result != 0) {
        // Worked size: Result = 1 gives 1 + 1 = 2 bytes, while Result = -1 gives 1 + 10 = 11
        // bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
      }
      if (Error.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Error);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(DeliverMsgResp other) {
      if (other == null) {
        return;
      }
      // A zero Result in the other reply is treated as unset, so a merge cannot clear a non-zero
      // Result back to 0.
      if (other.Result != 0) {
        Result = other.Result;
      }
      if (other.Error.Length != 0) {
        Error = other.Error;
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
          // The value is read back as a signed 32-bit integer, which undoes the sign extension
          // done by WriteInt32.
          case 8: {
            Result = input.ReadInt32();
            break;
          }
          case 18: {
            Error = input.ReadString();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
