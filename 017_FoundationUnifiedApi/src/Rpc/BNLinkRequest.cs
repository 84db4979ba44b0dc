/*
 * Holds a request that carries an optional device description and an email address, and converts
 * it to and from the protocol buffer wire format. The constructor sets Email to empty and computes
 * a Resource value by hashing the fully qualified type name. Copying, merging and parsing then
 * fill the two fields, while any unrecognised fields read from input are kept, so writing the
 * message back reproduces them. Serialization runs from WriteTo into InternalWriteTo, and parsing
 * runs from MergeFrom(CodedInputStream) into InternalMergeFrom. CalculateSize reports the number
 * of bytes WriteTo will produce.
 */
namespace Foundation.UnifiedApi.Rpc {
  using pb = global::Google.Protobuf;
  using pbr = global::Google.Protobuf.Reflection;
  /// <summary>
  ///*
  ///link a user to a BN account. the email is used during the 2nd phase of the linking process. the token is used as
  ///authentication on the first phase and will prove the ownership of the email. after the user accepts the invitation his user
  ///will be updated to reflect the link and the UserStatusResponse will contain the bnLink and bnCasinoLink information
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.8.0")]
  internal sealed class BNLinkRequest : AbstractRequest, pb::IMessage<BNLinkRequest>, pb::IMessage, global::System.IEquatable<BNLinkRequest>, pb::IDeepCloneable<BNLinkRequest>, pb::IBufferMessage, IRequestMessage<BNLinkRequest, BNLinkResponse>, IRequestMessage {
    /// <summary>
    /// Shared parser. Its factory returns a fresh instance with Email empty and DeviceInfo null,
    /// and input bytes are merged into that instance.
    /// </summary>
    private static readonly pb::MessageParser<BNLinkRequest> _parser = new pb::MessageParser<BNLinkRequest>(() => new BNLinkRequest());
    /// <summary>
    /// Holds input fields whose tags this class does not handle. It stays null until one arrives,
    /// and is carried through cloning, equality, hashing, sizing and output.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Set once per instance in the constructor and exposed through Resource. It is not written to
    /// the wire, compared by Equals or included in the hash.
    /// </summary>
    private readonly string resource_;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<BNLinkRequest> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index into the schema descriptor's message list. It must match this message's position
      // there, or reflection and JSON formatting will describe another type.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[28]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public BNLinkRequest() {
      // Email starts empty rather than null because sizing, writing, merging and hashing all read
      // Email.Length without a null check.
      email_ = "";
      // Hashes the type's full name through the shared service, so the input to the hash does not
      // depend on any field contents.
      resource_ = MD5Service.DefaultMD5Service.Hash("Foundation.UnifiedApi.Rpc.BNLinkRequest");
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public BNLinkRequest(BNLinkRequest other) : this() {
      deviceInfo_ = other.deviceInfo_ != null ? other.deviceInfo_.Clone() : null;
      email_ = other.email_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public BNLinkRequest Clone() {
      return new BNLinkRequest(this);
    }

    /// <summary>Field number for the "device_info" field.</summary>
    public const int DeviceInfoFieldNumber = 1;
    private global::Foundation.UnifiedApi.Rpc.DeviceInfo deviceInfo_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Foundation.UnifiedApi.Rpc.DeviceInfo DeviceInfo {
      get { return deviceInfo_; }
      set {
        // Null is accepted and means the field is absent; it is then skipped on write, in sizing
        // and in the hash.
        deviceInfo_ = value;
      }
    }

    /// <summary>Field number for the "email" field.</summary>
    public const int EmailFieldNumber = 2;
    private string email_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Email {
      get { return email_; }
      set {
        // Throws on null, which keeps Email never null. Assign an empty string to leave the field
        // unset.
        email_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as BNLinkRequest);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(BNLinkRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null DeviceInfo values as equal and a single null as unequal
      // before it calls the nested message's own Equals.
      if (!object.Equals(DeviceInfo, other.DeviceInfo)) return false;
      if (Email != other.Email) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the fields that are set. An instance with empty Email, null
      // DeviceInfo and no unknown fields therefore hashes to 1.
      int hash = 1;
      if (deviceInfo_ != null) hash ^= DeviceInfo.GetHashCode();
      if (Email.Length != 0) hash ^= Email.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off through the buffer interface to InternalWriteTo.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 10 is field 1 with wire type 2 (1 << 3 | 2), which is length-delimited. Fields are
      // written in ascending number order, and unset ones are omitted.
      if (deviceInfo_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(DeviceInfo);
      }
      if (Email.Length != 0) {
        // Tag 18 is field 2 with wire type 2 (2 << 3 | 2).
        output.WriteRawTag(18);
        output.WriteString(Email);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (deviceInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeviceInfo);
      }
      if (Email.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Email);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(BNLinkRequest other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.deviceInfo_ != null) {
        // The nested message is merged field by field rather than replaced. An empty one is
        // created first when this side has none.
        if (deviceInfo_ == null) {
          DeviceInfo = new global::Foundation.UnifiedApi.Rpc.DeviceInfo();
        }
        DeviceInfo.MergeFrom(other.DeviceInfo);
      }
      // Only a non-empty source Email overwrites, so merging can never clear Email back to empty.
      if (other.Email.Length != 0) {
        Email = other.Email;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. A tag seen twice simply runs
      // its case again.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any other tag, including a known field number sent with an unexpected wire type, is
            // stored in the unknown set and written out again later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated field 1 merges into the existing DeviceInfo instead of replacing it.
            if (deviceInfo_ == null) {
              DeviceInfo = new global::Foundation.UnifiedApi.Rpc.DeviceInfo();
            }
            input.ReadMessage(DeviceInfo);
            break;
          }
          case 18: {
            // When field 2 appears more than once, the last value read wins.
            Email = input.ReadString();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Read-only; the value is assigned only in the constructor.
    /// </summary>
    public string Resource { get => resource_; }

  }

}
