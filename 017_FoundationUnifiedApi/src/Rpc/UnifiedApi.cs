/*
 * Defines the sign-in request and response messages in the protocol buffers wire format, each with
 * its fields, value equality, size calculation, serialization and parsing. Writing runs WriteTo,
 * then the stream's WriteRawMessage, then InternalWriteTo. Reading runs
 * MergeFrom(CodedInputStream), then ReadRawMessage, then InternalMergeFrom. For that reason the
 * field tags in InternalWriteTo, CalculateSize and the parsing switch must agree. Strings default
 * to empty and nested messages to null, and neither is written in that state. Tags the parser does
 * not recognize are kept and written back out, so a read-then-write round trip preserves them.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Foundation.UnifiedApi.Rpc {
    /// <summary>
    /// Sign-in request holding a nested DeviceInfo and two strings. Through IRequestMessage it
    /// names USigninResponse as its reply type, and it also carries a Resource value that lives
    /// outside the serialized fields.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", "3.8.0")]
  internal sealed class USigninRequest : AbstractRequest, pb::IMessage<USigninRequest>, pb::IBufferMessage, IRequestMessage<USigninRequest, USigninResponse> {
    /// <summary>
    /// Shared parser whose factory lambda builds a fresh, empty USigninRequest for each parse, so
    /// parsed messages never share field state.
    /// </summary>
    private static readonly pb::MessageParser<USigninRequest> _parser = new pb::MessageParser<USigninRequest>(() => new USigninRequest());
    /// <summary>
    /// Holds wire fields whose tags this class does not handle. It stays null until such a field is
    /// read or merged in, which is why every use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public static pb::MessageParser<USigninRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor by its position in the reflection descriptor's message
      // list, so the index has to match the message's place in that list.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[60]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public USigninRequest() {
      avHash_ = "";
      avToken_ = "";
      resource_ = MD5Service.DefaultMD5Service.Hash("Foundation.UnifiedApi.Rpc.USigninRequest");
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public USigninRequest(USigninRequest other) : this() {
      deviceInfo_ = other.deviceInfo_ != null ? other.deviceInfo_.Clone() : null;
      avHash_ = other.avHash_;
      avToken_ = other.avToken_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public USigninRequest Clone() {
      return new USigninRequest(this);
    }

    /// <summary>Field number for the "DeviceInfo" field.</summary>
    public const int DeviceInfoFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent. The setter accepts null, which clears the field and drops it
    /// from serialization, size and hashing.
    /// </summary>
    private DeviceInfo deviceInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public DeviceInfo DeviceInfo {
      get { return deviceInfo_; }
      set {
        deviceInfo_ = value;
      }
    }

    /// <summary>Field number for the "AvHash" field.</summary>
    public const int AvHashFieldNumber = 2;
    private string avHash_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public string AvHash {
      get { return avHash_; }
      set {
        // Throws ArgumentNullException on null, keeping the non-null rule the constructor sets up;
        // assigning an empty string is the way to leave the field out.
        avHash_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "AvToken" field.</summary>
    public const int AvTokenFieldNumber = 3;
    private string avToken_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public string AvToken {
      get { return avToken_; }
      set {
        // Same null rule as AvHash; an empty value means the field is not written.
        avToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public override bool Equals(object other) {
      return Equals(other as USigninRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public bool Equals(USigninRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(DeviceInfo, other.DeviceInfo)) return false;
      if (AvHash != other.AvHash) return false;
      if (AvToken != other.AvToken) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that is set. Null messages and empty
      // strings are skipped, which is consistent with Equals treating two empty strings as equal.
      int hash = 1;
      if (deviceInfo_ != null) hash ^= DeviceInfo.GetHashCode();
      if (AvHash.Length != 0) hash ^= AvHash.GetHashCode();
      if (AvToken.Length != 0) hash ^= AvToken.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (deviceInfo_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(DeviceInfo);
      }
      if (AvHash.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(AvHash);
      }
      if (AvToken.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AvToken);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after the known ones, so data read from a newer sender is
        // passed on unchanged.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public int CalculateSize() {
      int size = 0;
      if (deviceInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeviceInfo);
      }
      if (AvHash.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AvHash);
      }
      if (AvToken.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AvToken);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public void MergeFrom(USigninRequest other) {
      if (other == null) {
        return;
      }
      if (other.deviceInfo_ != null) {
        if (deviceInfo_ == null) {
          DeviceInfo = new DeviceInfo();
        }
        DeviceInfo.MergeFrom(other.DeviceInfo);
      }
      if (other.AvHash.Length != 0) {
        AvHash = other.AvHash;
      }
      if (other.AvToken.Length != 0) {
        AvToken = other.AvToken;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated field 1 merges into the DeviceInfo already read instead of replacing it,
            // whereas a repeated string field simply overwrites, so the last occurrence wins.
            if (deviceInfo_ == null) {
              DeviceInfo = new DeviceInfo();
            }
            input.ReadMessage(DeviceInfo);
            break;
          }
          case 18: {
            AvHash = input.ReadString();
            break;
          }
          case 26: {
            AvToken = input.ReadString();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Assigned only by the parameterless constructor. It is never compared, hashed, merged or
    /// serialized, so it affects neither equality nor the wire form.
    /// </summary>
    private readonly string resource_;
    /// <summary>The resource.</summary>
    public string Resource { get { return resource_; } }
  }
}
namespace Foundation.UnifiedApi.Rpc {
    /// <summary>
    /// Sign-in response holding two nested status messages and three strings. It is built,
    /// compared, sized and parsed the same way as the request, and it has no Resource value.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", "3.8.0")]
  internal sealed class USigninResponse : AbstractResponse<USigninResponse>, pb::IMessage<USigninResponse>, pb::IBufferMessage, IResponseMessage<USigninResponse> {
    private static readonly pb::MessageParser<USigninResponse> _parser = new pb::MessageParser<USigninResponse>(() => new USigninResponse());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public static pb::MessageParser<USigninResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public static pbr::MessageDescriptor Descriptor {
      // Descriptor lookup by position, as for the request; this index must also match the
      // message's place in the reflection list.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[61]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public USigninResponse() {
      token_ = "";
      jWT_ = "";
      jWTRefresh_ = "";
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public USigninResponse(USigninResponse other) : this() {
      responseStatus_ = other.responseStatus_ != null ? other.responseStatus_.Clone() : null;
      userStatus_ = other.userStatus_ != null ? other.userStatus_.Clone() : null;
      token_ = other.token_;
      jWT_ = other.jWT_;
      jWTRefresh_ = other.jWTRefresh_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public USigninResponse Clone() {
      return new USigninResponse(this);
    }

    /// <summary>Field number for the "ResponseStatus" field.</summary>
    public const int ResponseStatusFieldNumber = 1;
    /// <summary>
    /// Null means absent, and the setter accepts null to clear the field.
    /// </summary>
    private ResponseStatus responseStatus_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public ResponseStatus ResponseStatus {
      get { return responseStatus_; }
      set {
        responseStatus_ = value;
      }
    }

    /// <summary>Field number for the "UserStatus" field.</summary>
    public const int UserStatusFieldNumber = 2;
    private UserStatus userStatus_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public UserStatus UserStatus {
      get { return userStatus_; }
      set {
        userStatus_ = value;
      }
    }

    /// <summary>Field number for the "token" field.</summary>
    public const int TokenFieldNumber = 3;
    private string token_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public string Token {
      get { return token_; }
      set {
        // Token, JWT and JWTRefresh all reject null with ArgumentNullException; assign an empty
        // string to leave one out of the output.
        token_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "JWT" field.</summary>
    public const int JWTFieldNumber = 4;
    private string jWT_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public string JWT {
      get { return jWT_; }
      set {
        jWT_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "JWTRefresh" field.</summary>
    public const int JWTRefreshFieldNumber = 5;
    private string jWTRefresh_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public string JWTRefresh {
      get { return jWTRefresh_; }
      set {
        jWTRefresh_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public override bool Equals(object other) {
      return Equals(other as USigninResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public bool Equals(USigninResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Checks both status messages with null-aware object.Equals, then the three strings by
      // ordinal value, then the unknown fields.
      if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
      if (!object.Equals(UserStatus, other.UserStatus)) return false;
      if (Token != other.Token) return false;
      if (JWT != other.JWT) return false;
      if (JWTRefresh != other.JWTRefresh) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public override int GetHashCode() {
      // Same scheme as the request: start at 1 and XOR in only the fields that are set.
      int hash = 1;
      if (responseStatus_ != null) hash ^= ResponseStatus.GetHashCode();
      if (userStatus_ != null) hash ^= UserStatus.GetHashCode();
      if (Token.Length != 0) hash ^= Token.GetHashCode();
      if (JWT.Length != 0) hash ^= JWT.GetHashCode();
      if (JWTRefresh.Length != 0) hash ^= JWTRefresh.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (responseStatus_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ResponseStatus);
      }
      if (userStatus_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(UserStatus);
      }
      if (Token.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Token);
      }
      if (JWT.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(JWT);
      }
      if (JWTRefresh.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(JWTRefresh);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public int CalculateSize() {
      int size = 0;
      if (responseStatus_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseStatus);
      }
      if (userStatus_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserStatus);
      }
      if (Token.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Token);
      }
      if (JWT.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(JWT);
      }
      if (JWTRefresh.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(JWTRefresh);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public void MergeFrom(USigninResponse other) {
      if (other == null) {
        return;
      }
      if (other.responseStatus_ != null) {
        if (responseStatus_ == null) {
          ResponseStatus = new ResponseStatus();
        }
        ResponseStatus.MergeFrom(other.ResponseStatus);
      }
      if (other.userStatus_ != null) {
        if (userStatus_ == null) {
          UserStatus = new UserStatus();
        }
        UserStatus.MergeFrom(other.UserStatus);
      }
      if (other.Token.Length != 0) {
        Token = other.Token;
      }
      if (other.JWT.Length != 0) {
        JWT = other.JWT;
      }
      if (other.JWTRefresh.Length != 0) {
        JWTRefresh = other.JWTRefresh;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (responseStatus_ == null) {
              ResponseStatus = new ResponseStatus();
            }
            input.ReadMessage(ResponseStatus);
            break;
          }
          case 18: {
            if (userStatus_ == null) {
              UserStatus = new UserStatus();
            }
            input.ReadMessage(UserStatus);
            break;
          }
          case 26: {
            Token = input.ReadString();
            break;
          }
          case 34: {
            JWT = input.ReadString();
            break;
          }
          case 42: {
            JWTRefresh = input.ReadString();
            break;
          }
        }
      }
    }
  }
}
