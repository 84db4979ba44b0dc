/*
 * Holds a protobuf message with two fields: a nested ResponseStatus as field 1 and a LinkStatus
 * enum as field 2, plus any unrecognized fields in _unknownFields so they survive a round trip.
 * Writing goes from WriteTo through WriteRawMessage into InternalWriteTo, and reading goes from
 * MergeFrom(CodedInputStream) through ReadRawMessage into InternalMergeFrom. A field left at its
 * default (a null status or a zero enum) is skipped when writing and sizing. Clone, the copy
 * constructor and MergeFrom copy the nested status into a separate instance instead of sharing the
 * reference.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Designer generated code

namespace Foundation.UnifiedApi.Rpc {

  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.8.0")]
  internal sealed class Vpn360MagicLinkResponse : AbstractResponse<Vpn360MagicLinkResponse>, pb::IMessage<Vpn360MagicLinkResponse>, pb::IBufferMessage, IResponseMessage<Vpn360MagicLinkResponse> {
    /// <summary>
    /// Each parse gets a fresh empty instance from this factory, then fills it through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<Vpn360MagicLinkResponse> _parser = new pb::MessageParser<Vpn360MagicLinkResponse>(() => new Vpn360MagicLinkResponse());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Vpn360MagicLinkResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by its position in the file descriptor's message list, so
      // the index depends on the declaration order there.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[31]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the Vpn360MagicLinkResponse message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// The values are not contiguous, and zero is the default that is never written. Parsing
      /// casts any wire integer to this type, so LinkStatus can hold a number with no name here.
      /// </summary>
      internal enum LinkStatus {
        [pbr::OriginalName("UNDEFINED_LinkStatus")] UndefinedLinkStatus = 0,
        [pbr::OriginalName("ACCEPTED")] Accepted = 202,
        [pbr::OriginalName("NO_CONTENT")] NoContent = 204,
        [pbr::OriginalName("BAD_REQUEST")] BadRequest = 400,
        [pbr::OriginalName("CONFLICT")] Conflict = 409,
        [pbr::OriginalName("LOCKED")] Locked = 423,
      }

    }
    #endregion

    #region Constructors
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Vpn360MagicLinkResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Vpn360MagicLinkResponse(Vpn360MagicLinkResponse other) : this() {
      // Clones the nested status, so later edits to the copy do not reach the original.
      responseStatus_ = other.responseStatus_ != null ? other.responseStatus_.Clone() : null;
      linkStatus_ = other.linkStatus_;
      // Unknown fields are cloned as well, so the copy writes the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }
    #endregion

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Vpn360MagicLinkResponse Clone() {
      return new Vpn360MagicLinkResponse(this);
    }

    /// <summary>Field number for the "response_status" field.</summary>
    public const int ResponseStatusFieldNumber = 1;
    private ResponseStatus responseStatus_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ResponseStatus ResponseStatus {
      get { return responseStatus_; }
      set {
        responseStatus_ = value;
      }
    }

    /// <summary>Field number for the "LinkStatus" field.</summary>
    public const int LinkStatusFieldNumber = 2;
    /// <summary>
    /// Zero (UndefinedLinkStatus) counts as "not set": it is left out of the hash, the output and
    /// merges.
    /// </summary>
    private Types.LinkStatus linkStatus_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Types.LinkStatus LinkStatus {
      get { return linkStatus_; }
      set {
        linkStatus_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Vpn360MagicLinkResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Vpn360MagicLinkResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null statuses as equal and otherwise defers to
      // ResponseStatus.Equals.
      if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
      if (LinkStatus != other.LinkStatus) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Only set fields are folded in, so an empty message hashes to 1, which agrees with Equals
      // on default values.
      int hash = 1;
      if (responseStatus_ != null) hash ^= ResponseStatus.GetHashCode();
      if (LinkStatus != 0) hash ^= LinkStatus.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (responseStatus_ != null) {
        // Tag 10 is (field 1 << 3) | wire type 2 (length-delimited), which gives 8 | 2 = 10.
        output.WriteRawTag(10);
        output.WriteMessage(ResponseStatus);
      }
      if (LinkStatus != 0) {
        // Tag 16 is (field 2 << 3) | wire type 0 (varint), which gives 16.
        output.WriteRawTag(16);
        output.WriteEnum((int) LinkStatus);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (responseStatus_ != null) {
        // One byte for the tag, plus the nested message's length prefix and body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseStatus);
      }
      if (LinkStatus != 0) {
        // For example, Accepted (202) is at least 128, so it needs a two-byte varint and the field
        // takes 3 bytes; Locked (423) also takes 3.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) LinkStatus);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Vpn360MagicLinkResponse other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // The nested status is merged field by field into this one, created first if it is absent,
      // rather than replaced.
      if (other.responseStatus_ != null) {
        if (responseStatus_ == null) {
          ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
        }
        ResponseStatus.MergeFrom(other.ResponseStatus);
      }
      // A zero status in the source does not overwrite a value already set here.
      if (other.LinkStatus != 0) {
        LinkStatus = other.LinkStatus;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // A tag that matches no case, including a known field number with a different wire
            // type, is stored rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, every occurrence merges into the same instance.
            if (responseStatus_ == null) {
              ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
            }
            input.ReadMessage(ResponseStatus);
            break;
          }
          case 16: {
            // If the field repeats, the last value read wins.
            LinkStatus = (global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkResponse.Types.LinkStatus) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

  #endregion
}
