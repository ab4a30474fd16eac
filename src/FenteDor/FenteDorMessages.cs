/*
 * Five message classes each hold a few numeric fields and implement the Google.Protobuf message
 * interfaces, so the library's parsers and streams can read and write them. Encoding goes through
 * WriteTo, which emits a tag and a varint value for each field that is not zero. CalculateSize
 * must report the same byte count so callers can size buffers before writing. Decoding starts at
 * each class's static Parser, which creates an empty instance and calls
 * MergeFrom(CodedInputStream) to fill it tag by tag. Copying, equality, hashing and object merging
 * all walk the same field set, so adding a field means changing every one of these members
 * together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace FenteDor
{
  /// <summary>
  /// Carries Uid and ClientTime as unsigned 64-bit values and ConnectionType as a signed 32-bit
  /// value, with field numbers 1, 2 and 3. A value of zero means the field is absent on the wire.
  /// </summary>
  public sealed class PingToHost : IMessage<PingToHost>, IMessage, IEquatable<PingToHost>, IDeepCloneable<PingToHost>
  {
    /// <summary>
    /// Field numbers are part of the wire format: changing one leaves this class unable to read
    /// data written with the old number.
    /// </summary>
    public const int UidFieldNumber = 1;
    private ulong uid_;
    public const int ClientTimeFieldNumber = 2;
    private ulong clientTime_;
    public const int ConnectionTypeFieldNumber = 3;
    private int connectionType_;

    /// <summary>
    /// Shared parser whose factory gives each parse a new empty PingToHost, so parsed messages
    /// never share state.
    /// </summary>
    private static readonly MessageParser<PingToHost> _parser = new MessageParser<PingToHost>(() => new PingToHost());

    [DebuggerNonUserCode]
    public PingToHost()
    {
    }

    /// <summary>
    /// Copy constructor behind Clone; all three fields are value types, so the copy is fully
    /// independent of other.
    /// </summary>
    [DebuggerNonUserCode]
    public PingToHost(PingToHost other)
      : this()
    {
      this.uid_ = other.uid_;
      this.clientTime_ = other.clientTime_;
      this.connectionType_ = other.connectionType_;
    }

    [DebuggerNonUserCode]
    public static MessageParser<PingToHost> Parser
    {
      get
      {
        return _parser;
      }
    }

    [DebuggerNonUserCode]
    public static MessageDescriptor Descriptor
    {
      get
      {
        // Looks up this type's metadata by position in the FenteDorReflection descriptor's message
        // list, so the index must match where this type sits there.
        return FenteDorReflection.Descriptor.MessageTypes[1];
      }
    }

    [DebuggerNonUserCode]
    MessageDescriptor IMessage.Descriptor
    {
      get
      {
        return Descriptor;
      }
    }

    [DebuggerNonUserCode]
    public PingToHost Clone()
    {
      return new PingToHost(this);
    }

    [DebuggerNonUserCode]
    public ulong Uid
    {
      get
      {
        return this.uid_;
      }
      set
      {
        this.uid_ = value;
      }
    }

    [DebuggerNonUserCode]
    public ulong ClientTime
    {
      get
      {
        return this.clientTime_;
      }
      set
      {
        this.clientTime_ = value;
      }
    }

    [DebuggerNonUserCode]
    public int ConnectionType
    {
      get
      {
        return this.connectionType_;
      }
      set
      {
        this.connectionType_ = value;
      }
    }

    [DebuggerNonUserCode]
    public override bool Equals(object other)
    {
      // Any object that is not a PingToHost becomes null through the as cast, so the typed
      // overload returns false for it.
      return this.Equals(other as PingToHost);
    }

    [DebuggerNonUserCode]
    public bool Equals(PingToHost other)
    {
      if (object.ReferenceEquals(other, null))
        return false;
      // A same-reference check skips the field-by-field comparison.
      if (object.ReferenceEquals(other, this))
        return true;
      if (this.Uid != other.Uid)
        return false;
      if (this.ClientTime != other.ClientTime)
        return false;
      if (this.ConnectionType != other.ConnectionType)
        return false;
      return true;
    }

    [DebuggerNonUserCode]
    public override int GetHashCode()
    {
      // Starts from 1 and XORs in the hash of each non-zero field. Skipping zero fields keeps the
      // hash consistent with Equals, because two messages with a field at zero compare equal on
      // it. Example: Uid 5 with the rest zero gives 1 ^ 5 = 4.
      int hash = 1;
      if (this.Uid != 0UL)
        hash ^= this.Uid.GetHashCode();
      if (this.ClientTime != 0UL)
        hash ^= this.ClientTime.GetHashCode();
      if (this.ConnectionType != 0)
        hash ^= this.ConnectionType.GetHashCode();
      return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString()
    {
      // Gives a JSON rendering for logs and debugging, not for the wire format.
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output)
    {
      // Zero values are not written, so an all-zero message encodes as zero bytes and decodes back
      // to the same defaults.
      if (this.Uid != 0UL)
      {
        // Tag byte 8 is field 1 shifted left three bits with wire type 0 (varint); 16 and 24
        // follow the same rule for fields 2 and 3.
        output.WriteRawTag((byte) 8);
        output.WriteUInt64(this.Uid);
      }
      if (this.ClientTime != 0UL)
      {
        output.WriteRawTag((byte) 16);
        output.WriteUInt64(this.ClientTime);
      }
      if (this.ConnectionType != 0)
      {
        output.WriteRawTag((byte) 24);
        output.WriteInt32(this.ConnectionType);
      }
    }

    [DebuggerNonUserCode]
    public int CalculateSize()
    {
      int size = 0;
      // Each present field costs one tag byte plus its varint length, mirroring WriteTo exactly.
      // Example: Uid 300 needs two varint bytes, so it adds 3.
      if (this.Uid != 0UL)
        size += 1 + CodedOutputStream.ComputeUInt64Size(this.Uid);
      if (this.ClientTime != 0UL)
        size += 1 + CodedOutputStream.ComputeUInt64Size(this.ClientTime);
      // A negative ConnectionType is sign-extended to 64 bits and takes 10 varint bytes, so it
      // adds 11.
      if (this.ConnectionType != 0)
        size += 1 + CodedOutputStream.ComputeInt32Size(this.ConnectionType);
      return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(PingToHost other)
    {
      // A null source leaves this message unchanged.
      if (other == null)
        return;
      // Only non-zero fields overwrite, so merging cannot reset a field to zero. Example: merging
      // {Uid 7, ClientTime 0} into {Uid 1, ClientTime 9} gives Uid 7, ClientTime 9.
      if (other.Uid != 0UL)
        this.Uid = other.Uid;
      if (other.ClientTime != 0UL)
        this.ClientTime = other.ClientTime;
      if (other.ConnectionType != 0)
        this.ConnectionType = other.ConnectionType;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input)
    {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop. A field that appears twice keeps its last value because each case assigns.
      while ((tag = input.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            this.Uid = input.ReadUInt64();
            break;
          case 16:
            this.ClientTime = input.ReadUInt64();
            break;
          case 24:
            this.ConnectionType = input.ReadInt32();
            break;
          default:
            // Unrecognised tags are skipped according to their wire type, so input carrying extra
            // fields still parses.
            input.SkipLastField();
            break;
        }
      }
    }
  }

  /// <summary>
  /// Holds one unsigned 64-bit field, Uid (field 1), under the same zero-means-absent rules as
  /// PingToHost.
  /// </summary>
  public sealed class HostChangeCompleted : IMessage<HostChangeCompleted>, IMessage, IEquatable<HostChangeCompleted>, IDeepCloneable<HostChangeCompleted>
  {
    public const int UidFieldNumber = 1;
    private ulong uid_;

    private static readonly MessageParser<HostChangeCompleted> _parser = new MessageParser<HostChangeCompleted>(() => new HostChangeCompleted());

    [DebuggerNonUserCode]
    public HostChangeCompleted()
    {
    }

    [DebuggerNonUserCode]
    public HostChangeCompleted(HostChangeCompleted other)
      : this()
    {
      // The single value-type field makes this copy independent of other.
      this.uid_ = other.uid_;
    }

    [DebuggerNonUserCode]
    public static MessageParser<HostChangeCompleted> Parser
    {
      get
      {
        return _parser;
      }
    }

    [DebuggerNonUserCode]
    public static MessageDescriptor Descriptor
    {
      get
      {
        return FenteDorReflection.Descriptor.MessageTypes[2];
      }
    }

    [DebuggerNonUserCode]
    MessageDescriptor IMessage.Descriptor
    {
      get
      {
        return Descriptor;
      }
    }

    [DebuggerNonUserCode]
    public HostChangeCompleted Clone()
    {
      return new HostChangeCompleted(this);
    }

    [DebuggerNonUserCode]
    public ulong Uid
    {
      get
      {
        return this.uid_;
      }
      set
      {
        this.uid_ = value;
      }
    }

    [DebuggerNonUserCode]
    public override bool Equals(object other)
    {
      return this.Equals(other as HostChangeCompleted);
    }

    [DebuggerNonUserCode]
    public bool Equals(HostChangeCompleted other)
    {
      if (object.ReferenceEquals(other, null))
        return false;
      if (object.ReferenceEquals(other, this))
        return true;
      if (this.Uid != other.Uid)
        return false;
      return true;
    }

    [DebuggerNonUserCode]
    public override int GetHashCode()
    {
      int hash = 1;
      // With Uid zero the hash stays 1, the same as for a freshly constructed message.
      if (this.Uid != 0UL)
        hash ^= this.Uid.GetHashCode();
      return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString()
    {
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output)
    {
      // A zero Uid writes nothing, so CalculateSize below returns 0 for it.
      if (this.Uid != 0UL)
      {
        output.WriteRawTag((byte) 8);
        output.WriteUInt64(this.Uid);
      }
    }

    [DebuggerNonUserCode]
    public int CalculateSize()
    {
      int size = 0;
      if (this.Uid != 0UL)
        size += 1 + CodedOutputStream.ComputeUInt64Size(this.Uid);
      return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(HostChangeCompleted other)
    {
      if (other == null)
        return;
      // A zero Uid in the source is treated as unset and leaves this Uid alone.
      if (other.Uid != 0UL)
        this.Uid = other.Uid;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0U)
      {
        // Tag 8 (field 1, varint) is the only one read; every other tag is skipped. This is the
        // single-field form of the switch used in PingToHost.
        if (tag != 8U)
          input.SkipLastField();
        else
          this.Uid = input.ReadUInt64();
      }
    }
  }

  /// <summary>
  /// Holds a Uid plus two repeated lists: UserList of unsigned 64-bit values and PingList of signed
  /// 32-bit values. The lists are stored, compared and encoded independently, and nothing here ties
  /// their lengths together.
  /// </summary>
  public sealed class NetStatusNotice : IMessage<NetStatusNotice>, IMessage, IEquatable<NetStatusNotice>, IDeepCloneable<NetStatusNotice>
  {
    public const int UidFieldNumber = 1;
    private ulong uid_;
    public const int UserListFieldNumber = 2;
    public const int PingListFieldNumber = 3;
    /// <summary>
    /// Readonly, so after construction the list instances handed out by UserList and PingList stay
    /// the same objects; callers change their contents, not the reference.
    /// </summary>
    private readonly RepeatedField<ulong> userList_ = new RepeatedField<ulong>();
    private readonly RepeatedField<int> pingList_ = new RepeatedField<int>();

    private static readonly MessageParser<NetStatusNotice> _parser = new MessageParser<NetStatusNotice>(() => new NetStatusNotice());
    /// <summary>
    /// Codec tags 18 and 26 are fields 2 and 3 with wire type 2, so both lists are written packed:
    /// one tag, a byte length, then all values as varints.
    /// </summary>
    private static readonly FieldCodec<ulong> _repeated_userList_codec = FieldCodec.ForUInt64(18U);
    private static readonly FieldCodec<int> _repeated_pingList_codec = FieldCodec.ForInt32(26U);

    [DebuggerNonUserCode]
    public NetStatusNotice()
    {
    }

    [DebuggerNonUserCode]
    public NetStatusNotice(NetStatusNotice other)
      : this()
    {
      this.uid_ = other.uid_;
      // RepeatedField.Clone makes new lists, so later changes to other's lists don't reach the
      // copy.
      this.userList_ = other.userList_.Clone();
      this.pingList_ = other.pingList_.Clone();
    }

    [DebuggerNonUserCode]
    public static MessageParser<NetStatusNotice> Parser
    {
      get
      {
        return _parser;
      }
    }

    [DebuggerNonUserCode]
    public static MessageDescriptor Descriptor
    {
      get
      {
        return FenteDorReflection.Descriptor.MessageTypes[3];
      }
    }

    [DebuggerNonUserCode]
    MessageDescriptor IMessage.Descriptor
    {
      get
      {
        return Descriptor;
      }
    }

    [DebuggerNonUserCode]
    public NetStatusNotice Clone()
    {
      return new NetStatusNotice(this);
    }

    [DebuggerNonUserCode]
    public ulong Uid
    {
      get
      {
        return this.uid_;
      }
      set
      {
        this.uid_ = value;
      }
    }

    /// <summary>
    /// No setter: to replace the contents, clear the list and add to it.
    /// </summary>
    [DebuggerNonUserCode]
    public RepeatedField<ulong> UserList
    {
      get
      {
        return this.userList_;
      }
    }

    [DebuggerNonUserCode]
    public RepeatedField<int> PingList
    {
      get
      {
        return this.pingList_;
      }
    }

    [DebuggerNonUserCode]
    public override bool Equals(object other)
    {
      return this.Equals(other as NetStatusNotice);
    }

    [DebuggerNonUserCode]
    public bool Equals(NetStatusNotice other)
    {
      if (object.ReferenceEquals(other, null))
        return false;
      if (object.ReferenceEquals(other, this))
        return true;
      if (this.Uid != other.Uid)
        return false;
      // RepeatedField equality compares count and each element in order, so the same values in
      // another order are not equal.
      if (!this.userList_.Equals(other.userList_))
        return false;
      if (!this.pingList_.Equals(other.pingList_))
        return false;
      return true;
    }

    [DebuggerNonUserCode]
    public override int GetHashCode()
    {
      int hash = 1;
      if (this.Uid != 0UL)
        hash ^= this.Uid.GetHashCode();
      // List hashes are XORed in even when the lists are empty, unlike the zero check on Uid.
      hash ^= this.userList_.GetHashCode();
      hash ^= this.pingList_.GetHashCode();
      return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString()
    {
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output)
    {
      if (this.Uid != 0UL)
      {
        output.WriteRawTag((byte) 8);
        output.WriteUInt64(this.Uid);
      }
      // An empty list writes nothing; a non-empty one writes its tag, the packed byte length and
      // the values.
      this.userList_.WriteTo(output, _repeated_userList_codec);
      this.pingList_.WriteTo(output, _repeated_pingList_codec);
    }

    [DebuggerNonUserCode]
    public int CalculateSize()
    {
      int size = 0;
      if (this.Uid != 0UL)
        size += 1 + CodedOutputStream.ComputeUInt64Size(this.Uid);
      // Example: UserList {1, 300} packs to 1 + 2 = 3 value bytes, plus one length byte and one
      // tag byte, so it adds 5.
      size += this.userList_.CalculateSize(_repeated_userList_codec);
      size += this.pingList_.CalculateSize(_repeated_pingList_codec);
      return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(NetStatusNotice other)
    {
      if (other == null)
        return;
      if (other.Uid != 0UL)
        this.Uid = other.Uid;
      // Lists are appended, not replaced, so merging the same source twice leaves its entries in
      // the lists twice.
      this.userList_.Add((IEnumerable<ulong>) other.userList_);
      this.pingList_.Add((IEnumerable<int>) other.pingList_);
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            this.Uid = input.ReadUInt64();
            break;
          // Tag 16 (one unpacked varint) and tag 18 (packed block) both feed UserList, so either
          // encoding is accepted. Entries are appended to any already present.
          case 16:
          case 18:
            this.userList_.AddEntriesFrom(input, _repeated_userList_codec);
            break;
          // Tags 24 and 26 are the unpacked and packed forms of PingList, handled the same way.
          case 24:
          case 26:
            this.pingList_.AddEntriesFrom(input, _repeated_pingList_codec);
            break;
          default:
            input.SkipLastField();
            break;
        }
      }
    }
  }

  /// <summary>
  /// Holds Uid (field 1) and NewHostID (field 2), both unsigned 64-bit and independent of each
  /// other; nothing here checks that they differ.
  /// </summary>
  public sealed class ChangeHostNotice : IMessage<ChangeHostNotice>, IMessage, IEquatable<ChangeHostNotice>, IDeepCloneable<ChangeHostNotice>
  {
    public const int UidFieldNumber = 1;
    private ulong uid_;
    public const int NewHostIDFieldNumber = 2;
    private ulong newHostID_;

    private static readonly MessageParser<ChangeHostNotice> _parser = new MessageParser<ChangeHostNotice>(() => new ChangeHostNotice());

    [DebuggerNonUserCode]
    public ChangeHostNotice()
    {
    }

    [DebuggerNonUserCode]
    public ChangeHostNotice(ChangeHostNotice other)
      : this()
    {
      this.uid_ = other.uid_;
      // Both fields are value types, so the copy shares nothing with other.
      this.newHostID_ = other.newHostID_;
    }

    [DebuggerNonUserCode]
    public static MessageParser<ChangeHostNotice> Parser
    {
      get
      {
        return _parser;
      }
    }

    [DebuggerNonUserCode]
    public static MessageDescriptor Descriptor
    {
      get
      {
        return FenteDorReflection.Descriptor.MessageTypes[4];
      }
    }

    [DebuggerNonUserCode]
    MessageDescriptor IMessage.Descriptor
    {
      get
      {
        return Descriptor;
      }
    }

    [DebuggerNonUserCode]
    public ChangeHostNotice Clone()
    {
      return new ChangeHostNotice(this);
    }

    [DebuggerNonUserCode]
    public ulong Uid
    {
      get
      {
        return this.uid_;
      }
      set
      {
        this.uid_ = value;
      }
    }

    [DebuggerNonUserCode]
    public ulong NewHostID
    {
      get
      {
        return this.newHostID_;
      }
      set
      {
        this.newHostID_ = value;
      }
    }

    [DebuggerNonUserCode]
    public override bool Equals(object other)
    {
      return this.Equals(other as ChangeHostNotice);
    }

    [DebuggerNonUserCode]
    public bool Equals(ChangeHostNotice other)
    {
      if (object.ReferenceEquals(other, null))
        return false;
      if (object.ReferenceEquals(other, this))
        return true;
      if (this.Uid != other.Uid)
        return false;
      // Both fields must match for equality; identical Uid alone is not enough.
      if (this.NewHostID != other.NewHostID)
        return false;
      return true;
    }

    [DebuggerNonUserCode]
    public override int GetHashCode()
    {
      int hash = 1;
      if (this.Uid != 0UL)
        hash ^= this.Uid.GetHashCode();
      // Equal values cancel in the XOR. Example: Uid 3 and NewHostID 3 give 1 ^ 3 ^ 3 = 1, the
      // same hash as an empty message, while Equals still tells them apart.
      if (this.NewHostID != 0UL)
        hash ^= this.NewHostID.GetHashCode();
      return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString()
    {
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output)
    {
      if (this.Uid != 0UL)
      {
        output.WriteRawTag((byte) 8);
        output.WriteUInt64(this.Uid);
      }
      if (this.NewHostID != 0UL)
      {
        // Tag 16 is field 2 with varint wire type.
        output.WriteRawTag((byte) 16);
        output.WriteUInt64(this.NewHostID);
      }
    }

    [DebuggerNonUserCode]
    public int CalculateSize()
    {
      int size = 0;
      if (this.Uid != 0UL)
        size += 1 + CodedOutputStream.ComputeUInt64Size(this.Uid);
      if (this.NewHostID != 0UL)
        size += 1 + CodedOutputStream.ComputeUInt64Size(this.NewHostID);
      return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(ChangeHostNotice other)
    {
      if (other == null)
        return;
      if (other.Uid != 0UL)
        this.Uid = other.Uid;
      // A zero NewHostID in the source cannot clear a host ID already set here.
      if (other.NewHostID != 0UL)
        this.NewHostID = other.NewHostID;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            this.Uid = input.ReadUInt64();
            break;
          case 16:
            // Field 2 is read only as a plain varint; a field-2 tag with another wire type falls
            // to the default case and is skipped.
            this.NewHostID = input.ReadUInt64();
            break;
          default:
            input.SkipLastField();
            break;
        }
      }
    }
  }

  /// <summary>
  /// Has the same single-Uid shape and bytes as HostChangeCompleted, but a different descriptor
  /// position. The two types are told apart only by which parser or descriptor a caller uses, not
  /// by their encoding.
  /// </summary>
  public sealed class PlayerLeave : IMessage<PlayerLeave>, IMessage, IEquatable<PlayerLeave>, IDeepCloneable<PlayerLeave>
  {
    public const int UidFieldNumber = 1;
    private ulong uid_;

    private static readonly MessageParser<PlayerLeave> _parser = new MessageParser<PlayerLeave>(() => new PlayerLeave());

    [DebuggerNonUserCode]
    public PlayerLeave()
    {
    }

    [DebuggerNonUserCode]
    public PlayerLeave(PlayerLeave other)
      : this()
    {
      // Copies the one value-type field, so the clone is independent.
      this.uid_ = other.uid_;
    }

    [DebuggerNonUserCode]
    public static MessageParser<PlayerLeave> Parser
    {
      get
      {
        return _parser;
      }
    }

    [DebuggerNonUserCode]
    public static MessageDescriptor Descriptor
    {
      get
      {
        return FenteDorReflection.Descriptor.MessageTypes[5];
      }
    }

    [DebuggerNonUserCode]
    MessageDescriptor IMessage.Descriptor
    {
      get
      {
        return Descriptor;
      }
    }

    [DebuggerNonUserCode]
    public PlayerLeave Clone()
    {
      return new PlayerLeave(this);
    }

    [DebuggerNonUserCode]
    public ulong Uid
    {
      get
      {
        return this.uid_;
      }
      set
      {
        this.uid_ = value;
      }
    }

    [DebuggerNonUserCode]
    public override bool Equals(object other)
    {
      return this.Equals(other as PlayerLeave);
    }

    [DebuggerNonUserCode]
    public bool Equals(PlayerLeave other)
    {
      if (object.ReferenceEquals(other, null))
        return false;
      if (object.ReferenceEquals(other, this))
        return true;
      if (this.Uid != other.Uid)
        return false;
      return true;
    }

    [DebuggerNonUserCode]
    public override int GetHashCode()
    {
      int hash = 1;
      // With Uid zero the hash stays 1.
      if (this.Uid != 0UL)
        hash ^= this.Uid.GetHashCode();
      return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString()
    {
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output)
    {
      if (this.Uid != 0UL)
      {
        output.WriteRawTag((byte) 8);
        // A Uid of 2^63 or above needs the full 10 varint bytes, so the largest encoding of this
        // message is 11 bytes.
        output.WriteUInt64(this.Uid);
      }
    }

    [DebuggerNonUserCode]
    public int CalculateSize()
    {
      int size = 0;
      // Must match WriteTo: 0 when Uid is zero, otherwise 1 tag byte plus 1 to 10 varint bytes.
      if (this.Uid != 0UL)
        size += 1 + CodedOutputStream.ComputeUInt64Size(this.Uid);
      return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(PlayerLeave other)
    {
      if (other == null)
        return;
      // A zero Uid in the source leaves the existing Uid unchanged.
      if (other.Uid != 0UL)
        this.Uid = other.Uid;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input)
    {
      uint tag;
      while ((tag = input.ReadTag()) != 0U)
      {
        // Only tag 8 sets Uid; any other tag is skipped, and a repeated tag 8 keeps the last value
        // read.
        if (tag != 8U)
          input.SkipLastField();
        else
          this.Uid = input.ReadUInt64();
      }
    }
  }
}
