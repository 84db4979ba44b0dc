using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Rpc {
#pragma warning disable 1591, 0612, 3021, 8981
#region Messages
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", "3.8.0")]
internal sealed class BNLinkResponse : AbstractResponse<BNLinkResponse>, pb::IMessage<BNLinkResponse>
    , pb::IBufferMessage
    , IResponseMessage<BNLinkResponse>
    {
  private static readonly pb::MessageParser<BNLinkResponse> _parser = new pb::MessageParser<BNLinkResponse>(() => new BNLinkResponse());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<BNLinkResponse> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[29]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public BNLinkResponse() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public BNLinkResponse(BNLinkResponse other) : this() {
    responseStatus_ = other.responseStatus_ != null ? other.responseStatus_.Clone() : null;
    linkStatus_ = other.linkStatus_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public BNLinkResponse Clone() {
    return new BNLinkResponse(this);
  }

  /// <summary>Field number for the "ResponseStatus" field.</summary>
  public const int ResponseStatusFieldNumber = 1;
  private global::Foundation.UnifiedApi.Rpc.ResponseStatus responseStatus_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Foundation.UnifiedApi.Rpc.ResponseStatus ResponseStatus {
    get { return responseStatus_; }
    set {
      responseStatus_ = value;
    }
  }

  /// <summary>Field number for the "LinkStatus" field.</summary>
  public const int LinkStatusFieldNumber = 2;
  private global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus linkStatus_ = global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus.UndefinedLinkStatus;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus LinkStatus {
    get { return linkStatus_; }
    set {
      linkStatus_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as BNLinkResponse);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(BNLinkResponse other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
    if (LinkStatus != other.LinkStatus) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    if (responseStatus_ != null) hash ^= ResponseStatus.GetHashCode();
    if (LinkStatus != global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus.UndefinedLinkStatus) hash ^= LinkStatus.GetHashCode();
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
      output.WriteRawTag(10);
      output.WriteMessage(ResponseStatus);
    }
    if (LinkStatus != global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus.UndefinedLinkStatus) {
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
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseStatus);
    }
    if (LinkStatus != global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus.UndefinedLinkStatus) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) LinkStatus);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(BNLinkResponse other) {
    if (other == null) {
      return;
    }
    if (other.responseStatus_ != null) {
      if (responseStatus_ == null) {
        ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
      }
      ResponseStatus.MergeFrom(other.ResponseStatus);
    }
    if (other.LinkStatus != global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus.UndefinedLinkStatus) {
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
    while ((tag = input.ReadTag()) != 0) {
      switch (tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          if (responseStatus_ == null) {
            ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
          }
          input.ReadMessage(ResponseStatus);
          break;
        }
        case 16: {
          LinkStatus = (global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus) input.ReadEnum();
          break;
        }
      }
    }
  }
  #region Nested types
  /// <summary>Container for nested types declared in the BNLinkResponse message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    #region Enums
    /// <summary>
    ///* Enum identifying the different outcomes of a returned operation. Enums follow standard HTTP codes. *
    /// </summary>
    internal enum LinkStatus {
      [pbr::OriginalName("UNDEFINED_LinkStatus")] UndefinedLinkStatus = 0,
      /// <summary>
      ///* HTTP code 202: Accepted for processing, but no changes applied *
      /// </summary>
      [pbr::OriginalName("ACCEPTED")] Accepted = 202,
      /// <summary>
      ///* HTTP code 204: The request already processed, but returning 204 response *
      /// </summary>
      [pbr::OriginalName("NO_CONTENT")] NoContent = 204,
      /// <summary>
      ///* HTTP code 400: Bad request, please verify the request format and required parameters values *
      /// </summary>
      [pbr::OriginalName("BAD_REQUEST")] BadRequest = 400,
      /// <summary>
      ///* HTTP code 409: Account related conflict and is not subject to change *
      /// </summary>
      [pbr::OriginalName("CONFLICT")] Conflict = 409,
      /// <summary>
      ///* HTTP code 423: Account related conflict and might be changed in the future *
      /// </summary>
      [pbr::OriginalName("LOCKED")] Locked = 423,
    }
    #endregion
  }
  #endregion
}
#endregion
#pragma warning restore 1591, 0612, 3021, 8981
}
