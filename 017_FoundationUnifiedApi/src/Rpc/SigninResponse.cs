/*
 * Holds the five fields of a sign-in reply (two nested status messages and three strings) and
 * converts them to and from the protobuf binary wire format. Writing goes through WriteTo to
 * InternalWriteTo, with CalculateSize giving the matching byte count. Reading goes through
 * MergeFrom(CodedInputStream) or Parser to InternalMergeFrom, which merges into the current
 * instance. Unrecognised fields are kept in _unknownFields, so they are re-emitted on write and
 * included in equality, hashing, cloning and merging.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Foundation.UnifiedApi.Rpc {
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", "3.8.0")]
  internal sealed class SigninResponse : AbstractResponse<SigninResponse>, pb::IMessage<SigninResponse>, pb::IMessage, global::System.IEquatable<SigninResponse>, pb::IDeepCloneable<SigninResponse>, pb::IBufferMessage, IResponseMessage<SigninResponse>, IResponseMessage {
  /// <summary>
  /// Strings start as "" rather than null, so the Length checks in hashing, writing, sizing and
  /// merging never meet a null; the nested messages stay null until set or read.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public SigninResponse() {
    token_ = "";
    jWT_ = "";
    jWTRefresh_ = "";
  }

  /// <summary>
  /// Makes a deep copy: nested messages are cloned so edits to the copy do not reach the source,
  /// while strings are immutable and can be shared.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public SigninResponse(SigninResponse other) : this() {
    responseStatus_ = other.responseStatus_ != null ? other.responseStatus_.Clone() : null;
    userStatus_ = other.userStatus_ != null ? other.userStatus_.Clone() : null;
    token_ = other.token_;
    jWT_ = other.jWT_;
    jWTRefresh_ = other.jWTRefresh_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public SigninResponse Clone() {
    return new SigninResponse(this);
  }

  /// <summary>Field number for the "ResponseStatus" field.</summary>
  public const int ResponseStatusFieldNumber = 1;
  private ResponseStatus responseStatus_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public ResponseStatus ResponseStatus {
    get { return responseStatus_; }
    set {
      responseStatus_ = value;
    }
  }

  /// <summary>Field number for the "UserStatus" field.</summary>
  public const int UserStatusFieldNumber = 2;
  private UserStatus userStatus_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public UserStatus UserStatus {
    get { return userStatus_; }
    set {
      userStatus_ = value;
    }
  }

  /// <summary>Field number for the "Token" field.</summary>
  public const int TokenFieldNumber = 3;
  private string token_;
  /// <summary>
  /// The Token, JWT and JWTRefresh setters throw ArgumentNullException on null through
  /// CheckNotNull; to clear a field, assign "" instead.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string Token {
    get { return token_; }
    set {
      token_ = pb::ProtoPreconditions.CheckNotNull(value, null);
    }
  }

  /// <summary>Field number for the "JWT" field.</summary>
  public const int JWTFieldNumber = 4;
  private string jWT_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string JWT {
    get { return jWT_; }
    set {
      jWT_ = pb::ProtoPreconditions.CheckNotNull(value, null);
    }
  }

  /// <summary>Field number for the "JWTRefresh" field.</summary>
  public const int JWTRefreshFieldNumber = 5;
  private string jWTRefresh_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string JWTRefresh {
    get { return jWTRefresh_; }
    set {
      jWTRefresh_ = pb::ProtoPreconditions.CheckNotNull(value, null);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as SigninResponse);
  }

  /// <summary>
  /// Compares nested messages by value through object.Equals (two nulls are equal), then the
  /// strings ordinally, then the unknown fields, so two replies are equal only if they would write
  /// the same known fields and carry equal unknown data.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(SigninResponse other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
    if (!object.Equals(UserStatus, other.UserStatus)) return false;
    if (Token != other.Token) return false;
    if (JWT != other.JWT) return false;
    if (JWTRefresh != other.JWTRefresh) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Starts from 1 and XORs in only the fields that are set, matching the rules InternalWriteTo
  /// uses for what to write, so equal messages give equal hashes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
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
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  /// <summary>
  /// Writes fields in ascending field-number order and skips defaults: a null message or an empty
  /// string produces no bytes. Each tag is (field number &lt;&lt; 3) | wire type 2
  /// (length-delimited), so field 3 gives 3*8+2 = 26.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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
    // Unknown fields go last, in the form they were read, so data from fields this class does not
    // know survives a read-then-write cycle.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Each field costs one tag byte, since field numbers 1 to 15 fit in a single varint byte, plus
  /// the length-prefixed body. For example, a Token of "abc" adds 1 + (1 + 3) = 5 bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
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

  /// <summary>
  /// Merging is additive: nested messages are merged field by field into existing ones rather than
  /// replaced, and a string overwrites only when the source's value is non-empty. For example,
  /// merging a source with Token "" into a message with Token "x" leaves "x".
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(SigninResponse other) {
    if (other == null) {
      return;
    }
    // A fresh ResponseStatus is created first so the merge has a target, and the source's instance
    // is never shared with this one.
    if (other.responseStatus_ != null) {
      if (responseStatus_ == null) {
        ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
      }
      ResponseStatus.MergeFrom(other.ResponseStatus);
    }
    if (other.userStatus_ != null) {
      if (userStatus_ == null) {
        UserStatus = new global::Foundation.UnifiedApi.Rpc.UserStatus();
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
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Reads tags until ReadTag returns 0 at the end of input; a tag matching none of the cases is
  /// stored in _unknownFields instead of being dropped.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // If the same nested message appears more than once in the input, later occurrences merge
        // into the instance already built instead of replacing it.
        case 10: {
          if (responseStatus_ == null) {
            ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
          }
          input.ReadMessage(ResponseStatus);
          break;
        }
        case 18: {
          if (userStatus_ == null) {
            UserStatus = new global::Foundation.UnifiedApi.Rpc.UserStatus();
          }
          input.ReadMessage(UserStatus);
          break;
        }
        // For repeated string fields the last value read wins, and an empty string on the wire
        // sets the field back to "".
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

  /// <summary>
  /// One shared parser per type; its factory supplies an empty instance that InternalMergeFrom then
  /// fills.
  /// </summary>
  private static readonly pb::MessageParser<SigninResponse> _parser = new pb::MessageParser<SigninResponse>(() => new SigninResponse());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<SigninResponse> Parser { get { return _parser; } }

  /// <summary>
  /// Looks up this message's schema by its position, 11, in the descriptor's MessageTypes list, so
  /// the index must match this message's place there.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[11]; }
  }

  /// <summary>
  /// The explicit interface member exposes the same static descriptor to code that only holds an
  /// IMessage.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }
}
}
