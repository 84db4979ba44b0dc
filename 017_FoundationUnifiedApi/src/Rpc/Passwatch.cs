/*
 * Defines the request and reply messages for one RPC call as protobuf messages, each with one
 * embedded-message field under field number 1: the request carries a DeviceInfo and the response
 * carries a ResponseStatus. Each class encodes itself in IBufferMessage.InternalWriteTo and
 * decodes in InternalMergeFrom. The public WriteTo and MergeFrom(CodedInputStream) only hand the
 * stream to the library, which calls back into those two methods. Tags a class does not recognize
 * are kept in an UnknownFieldSet, so parsing and then writing reproduces them. The request also
 * exposes a fixed Resource string, and its IRequestMessage type arguments name PasswatchResponse
 * as the reply type.
 */
namespace Foundation.UnifiedApi.Rpc {
    using System;
    using Google.Protobuf;
    using Google.Protobuf.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", "3.8.0")]
    internal sealed class PasswatchRequest : AbstractRequest, IMessage<PasswatchRequest>, IMessage, IEquatable<PasswatchRequest>, IDeepCloneable<PasswatchRequest>, IBufferMessage, IRequestMessage<PasswatchRequest, PasswatchResponse>, IRequestMessage {
      /// <summary>
      /// Shared parser whose factory creates an empty request for each parse; every caller reuses
      /// this one static instance.
      /// </summary>
      static readonly MessageParser<PasswatchRequest> _parser = new MessageParser<PasswatchRequest>(() => new PasswatchRequest());
      /// <summary>
      /// Holds fields read from input whose tags this class does not handle. It stays null until
      /// such a field arrives or is merged in, and each method below checks for null before using
      /// it.
      /// </summary>
      private UnknownFieldSet _unknownFields;
      /// <summary>
      /// Fixed value returned by Resource. It is readonly and the copy constructor does not copy
      /// it, because every instance gets the same value from this initializer.
      /// </summary>
      private readonly string resource_ = "68712";

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static MessageParser<PasswatchRequest> Parser { get { return _parser; } }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static MessageDescriptor Descriptor {
        // Looks the descriptor up by position in the shared reflection descriptor's message list,
        // so the index depends on the message order there; the response uses the next position.
        get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[52]; }
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      MessageDescriptor IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public PasswatchRequest() {
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public PasswatchRequest(PasswatchRequest other) : this() {
        // Deep-copies the nested message so later changes to the copy's DeviceInfo do not touch
        // the original; a null field stays null.
        DeviceInfo = other.DeviceInfo != null ? other.DeviceInfo.Clone() : null;
        // Unknown fields are cloned as well, so the copy writes the same bytes as the source.
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public PasswatchRequest Clone() {
        return new PasswatchRequest(this);
      }

      /// <summary>Field number for the "device_info" field.</summary>
      public const int DeviceInfoFieldNumber = 1;
      private DeviceInfo deviceInfo_;
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public DeviceInfo DeviceInfo {
        get { return deviceInfo_; }
        set {
          deviceInfo_ = value;
        }
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override bool Equals(object other) {
        // The as cast turns null or an object of any other type into null, which the typed
        // overload treats as unequal.
        return Equals(other as PasswatchRequest);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public bool Equals(PasswatchRequest other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // object.Equals treats two nulls as equal and a single null as unequal before it falls
        // back to the nested message's own Equals.
        if (!object.Equals(DeviceInfo, other.DeviceInfo)) return false;
        // Unknown fields count toward equality, so two requests with the same DeviceInfo but
        // different unrecognized data are not equal.
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override int GetHashCode() {
        // Starts at 1 and XORs in each part that is present, so an empty request with no unknown
        // fields hashes to 1.
        int hash = 1;
        if (deviceInfo_ != null) hash ^= DeviceInfo.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override string ToString() {
        // Produces a JSON form for diagnostic output.
        return JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void WriteTo(CodedOutputStream output) {
        // The library encodes by calling InternalWriteTo below, so the encoding logic lives only
        // there.
        output.WriteRawMessage(this);
      }
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      void IBufferMessage.InternalWriteTo(ref WriteContext output) {
        if (deviceInfo_ != null) {
          // Tag 10 is field number 1 with wire type 2 (length-delimited), computed as (1 << 3) |
          // 2, and WriteMessage then writes the length prefix and the nested bytes. A null
          // DeviceInfo writes nothing, so an absent field and an empty message look different on
          // the wire.
          output.WriteRawTag(10);
          output.WriteMessage(DeviceInfo);
        }
        if (_unknownFields != null) {
          // Unknown fields are written after the known ones, which keeps data this class cannot
          // interpret.
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CalculateSize() {
        int size = 0;
        if (deviceInfo_ != null) {
          // Counts one byte for tag 10 plus ComputeMessageSize, which includes the length prefix
          // and the body; a 20-byte DeviceInfo gives 1 + 1 + 20 = 22. This must stay in step with
          // InternalWriteTo.
          size += 1 + CodedOutputStream.ComputeMessageSize(DeviceInfo);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(PasswatchRequest other) {
        // Merging null is a no-op rather than an error.
        if (other == null) {
          return;
        }
        // An existing DeviceInfo is not replaced; the other's DeviceInfo is passed to its
        // MergeFrom. A new one is created only when this side has none, so the other's instance is
        // never stored here.
        if (other.deviceInfo_ != null) {
          if (deviceInfo_ == null) {
            DeviceInfo = new DeviceInfo();
          }
          DeviceInfo.MergeFrom(other.DeviceInfo);
        }
        // Adds the other's unknown fields to this one's. The helper returns the set to keep, which
        // may be newly created when this side had none.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(CodedInputStream input) {
        // The library reads by calling InternalMergeFrom below. Reading merges into the current
        // values and does not clear them first.
        input.ReadRawMessage(this);
      }
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
        uint tag;
        // ReadTag returns 0 once the input or the current message limit is exhausted, and that
        // ends the loop.
        while ((tag = input.ReadTag()) != 0) {
          switch (tag) {
            default:
              // Any tag other than 10, including field 1 sent with a different wire type, is
              // stored as an unknown field instead of being dropped.
              _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // Reuses an existing DeviceInfo, so if field 1 appears twice in the input both
              // occurrences are merged into one message.
              if (deviceInfo_ == null) {
                DeviceInfo = new DeviceInfo();
              }
              input.ReadMessage(DeviceInfo);
              break;
            }
          }
        }
      }

      /// <summary>
      /// Read-only property that returns the value set in the field initializer.
      /// </summary>
      public string Resource {
        get { return resource_; }
      }
    }
    /// <summary>
    /// Reply type for PasswatchRequest, with the same single-field layout; its one field is a
    /// ResponseStatus under field number 1.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", "3.8.0")]
    internal sealed class PasswatchResponse : AbstractResponse<PasswatchResponse>, IMessage<PasswatchResponse>, IMessage, IEquatable<PasswatchResponse>, IDeepCloneable<PasswatchResponse>, IBufferMessage, IResponseMessage<PasswatchResponse>, IResponseMessage {
      static readonly MessageParser<PasswatchResponse> _parser = new MessageParser<PasswatchResponse>(() => new PasswatchResponse());
      private UnknownFieldSet _unknownFields;

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static MessageParser<PasswatchResponse> Parser { get { return _parser; } }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static MessageDescriptor Descriptor {
        get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[53]; }
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      MessageDescriptor IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public PasswatchResponse() {
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public PasswatchResponse(PasswatchResponse other) : this() {
        // Checks the backing field and clones the nested status, so the copy and the source share
        // no mutable state.
        ResponseStatus = other.responseStatus_ != null ? other.ResponseStatus.Clone() : null;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public PasswatchResponse Clone() {
        return new PasswatchResponse(this);
      }

      /// <summary>Field number for the "responseStatus" field.</summary>
      public const int ResponseStatusFieldNumber = 1;
      private ResponseStatus responseStatus_;
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public ResponseStatus ResponseStatus {
        get { return responseStatus_; }
        set {
          responseStatus_ = value;
        }
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override bool Equals(object other) {
        return Equals(other as PasswatchResponse);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public bool Equals(PasswatchResponse other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
        // Uses the same rules as the request: a null status and a present one differ, and unknown
        // fields take part.
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override int GetHashCode() {
        int hash = 1;
        // Uses the same hashing scheme as the request: start at 1 and XOR in the parts that are
        // present.
        if (responseStatus_ != null) hash ^= ResponseStatus.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override string ToString() {
        return JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void WriteTo(CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      void IBufferMessage.InternalWriteTo(ref WriteContext output) {
        if (responseStatus_ != null) {
          // Tag 10 again encodes field 1 as length-delimited, and a null status writes nothing.
          output.WriteRawTag(10);
          output.WriteMessage(ResponseStatus);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CalculateSize() {
        int size = 0;
        if (responseStatus_ != null) {
          // Same arithmetic as the request: one tag byte plus the length prefix plus the body.
          size += 1 + CodedOutputStream.ComputeMessageSize(ResponseStatus);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(PasswatchResponse other) {
        if (other == null) {
          return;
        }
        // An existing status is merged into rather than replaced, and a new one is created only
        // when this side has none.
        if (other.responseStatus_ != null) {
          if (responseStatus_ == null) {
            ResponseStatus = new ResponseStatus();
          }
          ResponseStatus.MergeFrom(other.ResponseStatus);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
        uint tag;
        // Same loop as the request: it ends on tag 0, and tags other than 10 go to the
        // unknown-field set.
        while ((tag = input.ReadTag()) != 0) {
          switch (tag) {
            default:
              _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // Reuses the existing status, so repeated occurrences of field 1 are merged
              // together.
              if (responseStatus_ == null) {
                ResponseStatus = new ResponseStatus();
              }
              input.ReadMessage(ResponseStatus);
              break;
            }
          }
        }
      }
    }
}
