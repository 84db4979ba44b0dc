/*
 * Holds a VPN authentication reply as a protobuf message with four fields: a nested
 * ResponseStatus, a JWT string, an AuthMethod enum and a nested UserStatus. Writing goes from
 * WriteTo into InternalWriteTo through the runtime's WriteRawMessage, and reading goes from
 * MergeFrom(CodedInputStream) into InternalMergeFrom through ReadRawMessage. CalculateSize must
 * count exactly the bytes that InternalWriteTo emits. A field left at its default (null message,
 * empty string or enum value 0) is not written, not hashed and not merged, so on the wire it looks
 * the same as an absent field. Tags the parser does not recognise are kept in _unknownFields and
 * written back out, so they survive a read–write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Rpc {
  /// <summary>
  /// A response message type that also plugs into the project's AbstractResponse and
  /// IResponseMessage contracts, so it can be handled like the other RPC responses.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.8.0")]
  internal sealed class VPNAuthResponse : AbstractResponse<VPNAuthResponse>, pb::IMessage<VPNAuthResponse>, pb::IMessage, global::System.IEquatable<VPNAuthResponse>, pb::IDeepCloneable<VPNAuthResponse>, pb::IBufferMessage, IResponseMessage<VPNAuthResponse>, IResponseMessage
   {
    /// <summary>
    /// A single shared parser whose factory makes an empty instance that parsing then fills in
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<VPNAuthResponse> _parser = new pb::MessageParser<VPNAuthResponse>(() => new VPNAuthResponse());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; every use below checks for null
    /// first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<VPNAuthResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the descriptor by its position in the reflection class's message list, so this
      // index has to match that list's order.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[49]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public VPNAuthResponse() {
      // Starts the string at empty rather than null, so the JWT.Length checks in hashing, sizing
      // and writing never meet null.
      jWT_ = "";
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public VPNAuthResponse(VPNAuthResponse other) : this() {
      // Nested messages are cloned, so the copy and the source do not share mutable state; the
      // string and the enum are plain values, so assigning them is enough.
      responseStatus_ = other.responseStatus_ != null ? other.responseStatus_.Clone() : null;
      jWT_ = other.jWT_;
      authMethod_ = other.authMethod_;
      userStatus_ = other.userStatus_ != null ? other.userStatus_.Clone() : null;
      // Copies unknown fields too, so a clone writes out the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public VPNAuthResponse Clone() {
      return new VPNAuthResponse(this);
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

    /// <summary>Field number for the "JWT" field.</summary>
    public const int JWTFieldNumber = 2;
    private string jWT_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string JWT {
      get { return jWT_; }
      set {
        // Rejects null, which keeps the rule that jWT_ is never null; clear the field by assigning
        // an empty string instead.
        jWT_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "AuthMethod" field.</summary>
    public const int AuthMethodFieldNumber = 3;
    /// <summary>
    /// Defaults to the enum value 0, which is the "not set" value that sizing, writing and merging
    /// skip.
    /// </summary>
    private global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod authMethod_ = global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod.UndefinedAuthMethod;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod AuthMethod {
      get { return authMethod_; }
      set {
        authMethod_ = value;
      }
    }

    /// <summary>Field number for the "UserStatus" field.</summary>
    public const int UserStatusFieldNumber = 4;
    private global::Foundation.UnifiedApi.Rpc.UserStatus userStatus_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Foundation.UnifiedApi.Rpc.UserStatus UserStatus {
      get { return userStatus_; }
      set {
        userStatus_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a VPNAuthResponse becomes null here, and the typed overload returns
      // false for it.
      return Equals(other as VPNAuthResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(VPNAuthResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nested messages are compared by value through their own Equals, and object.Equals treats
      // two nulls as equal.
      if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
      if (JWT != other.JWT) return false;
      if (AuthMethod != other.AuthMethod) return false;
      if (!object.Equals(UserStatus, other.UserStatus)) return false;
      // Unknown fields count toward equality, so two messages with the same known fields can still
      // differ.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Combines the hashes of the non-default fields with XOR, starting from 1, so a default
      // field adds nothing, which matches how Equals treats defaults.
      int hash = 1;
      if (responseStatus_ != null) hash ^= ResponseStatus.GetHashCode();
      if (JWT.Length != 0) hash ^= JWT.GetHashCode();
      if (AuthMethod != global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod.UndefinedAuthMethod) hash ^= AuthMethod.GetHashCode();
      if (userStatus_ != null) hash ^= UserStatus.GetHashCode();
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
      // Hands off to the runtime, which calls InternalWriteTo below through IBufferMessage.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (responseStatus_ != null) {
        // Each tag byte is (field number << 3) | wire type; 10 = field 1 with wire type 2, which
        // is length-delimited.
        output.WriteRawTag(10);
        output.WriteMessage(ResponseStatus);
      }
      if (JWT.Length != 0) {
        // Tag 18 = field 2, length-delimited, followed by the length-prefixed text of the string.
        output.WriteRawTag(18);
        output.WriteString(JWT);
      }
      if (AuthMethod != global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod.UndefinedAuthMethod) {
        // Tag 24 = field 3 with wire type 0, so the enum is written as a varint of its int value.
        output.WriteRawTag(24);
        output.WriteEnum((int) AuthMethod);
      }
      if (userStatus_ != null) {
        // Tag 34 = field 4, length-delimited, holding the nested UserStatus.
        output.WriteRawTag(34);
        output.WriteMessage(UserStatus);
      }
      // Unknown fields are written after the known ones, in the order they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (responseStatus_ != null) {
        // The leading 1 is the tag byte: field numbers 1–4 give tags below 128, and those fit in
        // one varint byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseStatus);
      }
      if (JWT.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(JWT);
      }
      if (AuthMethod != global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod.UndefinedAuthMethod) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AuthMethod);
      }
      if (userStatus_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserStatus);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(VPNAuthResponse other) {
      // Merging a null message does nothing.
      if (other == null) {
        return;
      }
      // A nested message is merged into the existing one field by field rather than replaced, and
      // an empty instance is created first if this side has none.
      if (other.responseStatus_ != null) {
        if (responseStatus_ == null) {
          ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
        }
        ResponseStatus.MergeFrom(other.ResponseStatus);
      }
      // A scalar is overwritten only when the other message has a non-default value. For example,
      // if this AuthMethod is Elite and the other's is UndefinedAuthMethod, it stays Elite, so a
      // merge can never reset a field to its default.
      if (other.JWT.Length != 0) {
        JWT = other.JWT;
      }
      if (other.AuthMethod != global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod.UndefinedAuthMethod) {
        AuthMethod = other.AuthMethod;
      }
      if (other.userStatus_ != null) {
        if (userStatus_ == null) {
          UserStatus = new global::Foundation.UnifiedApi.Rpc.UserStatus();
        }
        UserStatus.MergeFrom(other.UserStatus);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the runtime, which drives InternalMergeFrom below.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, and that ends
      // the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below is kept as an unknown field instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, each later occurrence merges into the instance
            // already built, as protobuf requires for message fields.
            if (responseStatus_ == null) {
              ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
            }
            input.ReadMessage(ResponseStatus);
            break;
          }
          case 18: {
            // A repeated string field is overwritten each time, so the last occurrence wins.
            JWT = input.ReadString();
            break;
          }
          case 24: {
            // The cast keeps numbers that the enum does not name, so a value outside 0–3 is held
            // and written back unchanged.
            AuthMethod = (global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod) input.ReadEnum();
            break;
          }
          case 34: {
            if (userStatus_ == null) {
              UserStatus = new global::Foundation.UnifiedApi.Rpc.UserStatus();
            }
            input.ReadMessage(UserStatus);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the VPNAuthResponse message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// The wire value is the number on each member; OriginalName holds the name used in the
      /// schema and by the JSON formatter.
      /// </summary>
      internal enum AuthMethod {
        [pbr::OriginalName("UNDEFINED_AuthMethod")] UndefinedAuthMethod = 0,
        [pbr::OriginalName("WIREGUARD")] Wireguard = 1,
        [pbr::OriginalName("ELITE")] Elite = 2,
        [pbr::OriginalName("ELITE_ANONYMOUS")] EliteAnonymous = 3,
      }

    }
    #endregion

  }

}
