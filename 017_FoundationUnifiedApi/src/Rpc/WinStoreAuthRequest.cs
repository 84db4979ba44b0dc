/*
 * Defines a protobuf message whose only payload is an optional nested DeviceInfo, stored as field
 * 1, and which also keeps any unrecognized fields it reads. Parsing goes from Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom. Writing goes from WriteTo into
 * InternalWriteTo. CalculateSize must count exactly the bytes InternalWriteTo emits, in the same
 * order of fields. The class also exposes a fixed Resource string that pairs the request with
 * WinStoreAuthResponse through IRequestMessage.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Foundation.UnifiedApi.Rpc {

  #region Messages

  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", "3.8.0")]
  internal sealed class WinStoreAuthRequest : AbstractRequest, pb::IMessage<WinStoreAuthRequest>, pb::IBufferMessage, IRequestMessage<WinStoreAuthRequest, WinStoreAuthResponse> {
    /// <summary>
    /// The factory yields an empty instance, which the parser then fills through MergeFrom, so an
    /// empty input parses to a message with a null DeviceInfo.
    /// </summary>
    private static readonly pb::MessageParser<WinStoreAuthRequest> _parser = new pb::MessageParser<WinStoreAuthRequest>(() => new WinStoreAuthRequest());
    /// <summary>
    /// Holds fields with tags this class does not recognize, so they survive a parse and rewrite
    /// round trip; null until one is read or merged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<WinStoreAuthRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position in the file's message list, so index 50 must stay in
      // step with the message order in the reflection data.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[50]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WinStoreAuthRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WinStoreAuthRequest(WinStoreAuthRequest other) : this() {
      // Clones the nested message so later edits to the copy's DeviceInfo cannot change the
      // source.
      deviceInfo_ = other.deviceInfo_ != null ? other.deviceInfo_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WinStoreAuthRequest Clone() {
      return new WinStoreAuthRequest(this);
    }

    /// <summary>Field number for the "device_info" field.</summary>
    public const int DeviceInfoFieldNumber = 1;
    private global::Foundation.UnifiedApi.Rpc.DeviceInfo deviceInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Foundation.UnifiedApi.Rpc.DeviceInfo DeviceInfo {
      get { return deviceInfo_; }
      set {
        deviceInfo_ = value;
      }
    }

    /// <summary>
    /// The value kp is not a protobuf field, so it is never serialized and plays no part in Equals,
    /// GetHashCode or merging.
    /// </summary>
    private readonly string kp = "Desktop.UnifiedApi.UnifiedApiApiService/AuthRequest";
    public string Resource {
      get { return kp; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as WinStoreAuthRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(WinStoreAuthRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The static object.Equals treats two null DeviceInfo values as equal and a single null as
      // unequal.
      if (!object.Equals(DeviceInfo, other.DeviceInfo)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Absent fields add nothing, so an empty message hashes to 1; XOR keeps the result
      // independent of field order.
      int hash = 1;
      if (deviceInfo_ != null) hash ^= DeviceInfo.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage dispatches back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (deviceInfo_ != null) {
        // Tag 10 is field number 1 shifted left by 3 and combined with wire type 2
        // (length-delimited): 1*8+2 = 10.
        output.WriteRawTag(10);
        output.WriteMessage(DeviceInfo);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (deviceInfo_ != null) {
        // The 1 counts the single tag byte; ComputeMessageSize adds the length prefix plus the
        // nested message's own size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeviceInfo);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(WinStoreAuthRequest other) {
      if (other == null) {
        return;
      }
      if (other.deviceInfo_ != null) {
        // Merging into a fresh or existing object combines the fields of both sides instead of
        // replacing this DeviceInfo with the other's reference.
        if (deviceInfo_ == null) {
          DeviceInfo = new global::Foundation.UnifiedApi.Rpc.DeviceInfo();
        }
        DeviceInfo.MergeFrom(other.DeviceInfo);
      }
      // Appends the other message's unknown fields to any already held here.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage dispatches into InternalMergeFrom below, which reads until the input ends.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        if (tag == 10) {
          // If field 1 occurs more than once, each later occurrence merges into the same
          // DeviceInfo instead of overwriting it.
          if (deviceInfo_ == null) {
            DeviceInfo = new global::Foundation.UnifiedApi.Rpc.DeviceInfo();
          }
          input.ReadMessage(DeviceInfo);
        } else {
          // Any other tag is stored rather than skipped, so InternalWriteTo writes it back out
          // after DeviceInfo.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
      }
    }
  }

  #endregion
}
