/*
 * Holds a user id, a list of room ids and a list of Pw.Any payloads, and converts itself to and
 * from the protocol buffer wire format. To send, a caller fills Uid and the two lists, calls
 * CalculateSize for the byte count, then calls WriteTo. To receive, a caller uses Parser or
 * MergeFrom(CodedInputStream), which rebuilds the message tag by tag. Roomid and Data are
 * read-only fields that the code only appends to or copies and never replaces, so a reference
 * taken from either stays valid.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Rh {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class SyncMsg : pb::IMessage<SyncMsg> {
    private static readonly pb::MessageParser<SyncMsg> _parser = new pb::MessageParser<SyncMsg>(() => new SyncMsg());

    /// <summary>
    /// Tag 18 is field 2 with the length-delimited wire type, which makes Roomid packed. WriteTo
    /// therefore emits all the ids as one length-prefixed block of varints rather than one tag per
    /// id.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_roomid_codec
        = pb::FieldCodec.ForUInt64(18);
    /// <summary>
    /// Tag 26 is field 3, length-delimited. Each Data entry is written as its own tagged,
    /// length-prefixed Pw.Any message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Pw.Any> _repeated_data_codec
        = pb::FieldCodec.ForMessage(26, global::Pw.Any.Parser);
    private ulong uid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SyncMsg() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SyncMsg(SyncMsg other) : this() {
      uid_ = other.uid_;
      // The lists get new RepeatedField instances, so appending to the copy's Roomid or Data
      // leaves the source untouched.
      roomid_ = other.roomid_.Clone();
      data_ = other.data_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<SyncMsg> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 20 is this message's position in RhReflection's descriptor list. ToString's JSON
      // output reads field names from that entry, so it must stay in step with the fields declared
      // here.
      get { return global::Rh.RhReflection.Descriptor.MessageTypes[20]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SyncMsg Clone() {
      return new SyncMsg(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ulong Uid {
      get { return uid_; }
      set {
        uid_ = value;
      }
    }

    /// <summary>Field number for the "roomid" field.</summary>
    public const int RoomidFieldNumber = 2;
    private readonly pbc::RepeatedField<ulong> roomid_ = new pbc::RepeatedField<ulong>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<ulong> Roomid {
      get { return roomid_; }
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
      return Equals(other as SyncMsg);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(SyncMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Uid != other.Uid) return false;
      // RepeatedField equality compares the count and then each element in order, so the same room
      // ids in a different order make two messages unequal.
      if(!roomid_.Equals(other.roomid_)) return false;
      if(!data_.Equals(other.data_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Uid != 0UL) hash ^= Uid.GetHashCode();
      hash ^= roomid_.GetHashCode();
      hash ^= data_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Zero is the default and is not written, so a reader cannot tell Uid = 0 from an absent
      // Uid.
      if (Uid != 0UL) {
        output.WriteRawTag(8);
        output.WriteUInt64(Uid);
      }
      roomid_.WriteTo(output, _repeated_roomid_codec);
      data_.WriteTo(output, _repeated_data_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Uid != 0UL) {
        // Worked size for Uid = 5, Roomid = [1, 2] and an empty Data: Uid takes 1 tag byte plus 1
        // varint byte, which is 2. The packed list takes 1 tag byte, 1 length byte and 2 id bytes,
        // which is 4. The total is 6.
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Uid);
      }
      size += roomid_.CalculateSize(_repeated_roomid_codec);
      size += data_.CalculateSize(_repeated_data_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(SyncMsg other) {
      if (other == null) {
        return;
      }
      // Only non-zero values are copied, so a merge can never reset Uid to 0.
      if (other.Uid != 0UL) {
        Uid = other.Uid;
      }
      // Lists are appended, not replaced: merging [3] into [1, 2] gives [1, 2, 3].
      roomid_.Add(other.roomid_);
      data_.Add(other.data_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Unlisted tags are skipped
      // and not kept, so re-serialising a parsed message drops them.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            Uid = input.ReadUInt64();
            break;
          }
          case 18:
          // Both forms of field 2 are accepted: 18 for a packed block and 16 for a single unpacked
          // varint.
          case 16: {
            roomid_.AddEntriesFrom(input, _repeated_roomid_codec);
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

}

#endregion Designer generated code
