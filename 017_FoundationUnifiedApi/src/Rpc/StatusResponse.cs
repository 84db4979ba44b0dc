/*
 * Represents a session status reply with six fields and handles their protocol buffer encoding: a
 * response status, a user status, the strings Token, ClientCache and WlId, and proxy parameters.
 * The three strings start empty and their setters refuse null, while the three nested messages
 * stay null until they are assigned, merged or parsed. Writing goes from WriteTo into
 * InternalWriteTo, which emits only set fields in field-number order. CalculateSize tests the same
 * conditions, so the size it reports matches the bytes written. Parsing goes from
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which merges into the current state and
 * keeps unrecognised fields so they survive a read-then-write cycle.
 */
namespace Foundation.UnifiedApi.Rpc {
  using pb = global::Google.Protobuf;
  using pbr = global::Google.Protobuf.Reflection;
  /// <summary>
  ///*
  ///the status of a session
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.8.0")]
  internal sealed class StatusResponse : AbstractResponse<StatusResponse>, pb::IMessage<StatusResponse>, pb::IMessage, global::System.IEquatable<StatusResponse>, pb::IDeepCloneable<StatusResponse>, pb::IBufferMessage, IResponseMessage<StatusResponse>, IResponseMessage
  {
    /// <summary>
    /// Parser for building instances from bytes. Each parse starts from a new instance whose
    /// strings are empty and whose nested messages are null.
    /// </summary>
    private static readonly pb::MessageParser<StatusResponse> _parser = new pb::MessageParser<StatusResponse>(() => new StatusResponse());
    /// <summary>
    /// Holds fields from parsed input that have no case below. It is null when there are none, and
    /// it is included in copies, equality, hashing, sizing and output.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<StatusResponse> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Position in the schema descriptor's message list. It must stay aligned with the schema, or
      // descriptor-based features such as JSON formatting resolve a different message.
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[27]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public StatusResponse() {
      // Empty is the unset value for each string field. This lets the hash, size, write and merge
      // code test Length with no null check.
      token_ = "";
      clientCache_ = "";
      wlId_ = "";
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public StatusResponse(StatusResponse other) : this() {
      // Nested messages are cloned so later changes to the copy do not reach the source. The
      // string fields are immutable and can be shared.
      responseStatus_ = other.responseStatus_ != null ? other.responseStatus_.Clone() : null;
      userStatus_ = other.userStatus_ != null ? other.userStatus_.Clone() : null;
      token_ = other.token_;
      clientCache_ = other.clientCache_;
      wlId_ = other.wlId_;
      proxyParams_ = other.proxyParams_ != null ? other.proxyParams_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public StatusResponse Clone() {
      return new StatusResponse(this);
    }

    /// <summary>Field number for the "response_status" field.</summary>
    public const int ResponseStatusFieldNumber = 1;
    private ResponseStatus responseStatus_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ResponseStatus ResponseStatus {
      get { return responseStatus_; }
      set {
        // Null marks the field as absent. Unlike the string setters, no null check is done here.
        responseStatus_ = value;
      }
    }

    /// <summary>Field number for the "user_status" field.</summary>
    public const int UserStatusFieldNumber = 2;
    private UserStatus userStatus_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public UserStatus UserStatus {
      get { return userStatus_; }
      set {
        // Assigning null omits field 2 from output and from the hash.
        userStatus_ = value;
      }
    }

    /// <summary>Field number for the "token" field.</summary>
    public const int TokenFieldNumber = 3;
    private string token_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Token {
      get { return token_; }
      set {
        // Throws on null, keeping Token non-null for the Length checks in hashing, sizing, writing
        // and merging.
        token_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "client_cache" field.</summary>
    public const int ClientCacheFieldNumber = 4;
    private string clientCache_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string ClientCache {
      get { return clientCache_; }
      set {
        // Same null rule as Token: ClientCache is never null, and empty means unset.
        clientCache_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "wl_id" field.</summary>
    public const int WlIdFieldNumber = 5;
    private string wlId_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string WlId {
      get { return wlId_; }
      set {
        // Same null rule: WlId is never null, and empty means unset.
        wlId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "proxy_params" field.</summary>
    public const int ProxyParamsFieldNumber = 6;
    private global::Foundation.UnifiedApi.Rpc.ProxyParams proxyParams_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Foundation.UnifiedApi.Rpc.ProxyParams ProxyParams {
      get { return proxyParams_; }
      set {
        // Accepts null, which omits field 6 from output and from the size.
        proxyParams_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as StatusResponse);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(StatusResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares field by field in declaration order and returns at the first difference. Nested
      // messages compare by value through their own Equals, and two nulls count as equal.
      if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
      if (!object.Equals(UserStatus, other.UserStatus)) return false;
      if (Token != other.Token) return false;
      if (ClientCache != other.ClientCache) return false;
      if (WlId != other.WlId) return false;
      if (!object.Equals(ProxyParams, other.ProxyParams)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each set field's hash, so a default instance with no unknown
      // fields hashes to 1. Equal messages always produce equal hashes because the same fields are
      // skipped on both.
      int hash = 1;
      if (responseStatus_ != null) hash ^= ResponseStatus.GetHashCode();
      if (userStatus_ != null) hash ^= UserStatus.GetHashCode();
      if (Token.Length != 0) hash ^= Token.GetHashCode();
      if (ClientCache.Length != 0) hash ^= ClientCache.GetHashCode();
      if (WlId.Length != 0) hash ^= WlId.GetHashCode();
      if (proxyParams_ != null) hash ^= ProxyParams.GetHashCode();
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
      // Routes through the buffer interface to InternalWriteTo.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left by three, ORed with wire type 2
      // (length-delimited). Field 1 gives 10, field 2 gives 18, and so on up to field 6, which
      // gives 50.
      if (responseStatus_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ResponseStatus);
      }
      if (userStatus_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(UserStatus);
      }
      if (Token.Length != 0) {
        // 26 is 3 << 3 | 2 for Token. A string is written as a varint length followed by its UTF-8
        // bytes.
        output.WriteRawTag(26);
        output.WriteString(Token);
      }
      if (ClientCache.Length != 0) {
        // 34 is 4 << 3 | 2 for ClientCache.
        output.WriteRawTag(34);
        output.WriteString(ClientCache);
      }
      if (WlId.Length != 0) {
        // 42 is 5 << 3 | 2 for WlId.
        output.WriteRawTag(42);
        output.WriteString(WlId);
      }
      if (proxyParams_ != null) {
        // 50 is 6 << 3 | 2 for ProxyParams; the nested message is written with its own length
        // prefix.
        output.WriteRawTag(50);
        output.WriteMessage(ProxyParams);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Every condition here must match InternalWriteTo, or the reported size and the written
      // bytes will differ.
      int size = 0;
      if (responseStatus_ != null) {
        // One byte for the tag, plus the nested message's length prefix and body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseStatus);
      }
      if (userStatus_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserStatus);
      }
      if (Token.Length != 0) {
        // For a Token of 20 ASCII characters, the field costs 1 tag byte + 1 length byte + 20
        // bytes = 22.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Token);
      }
      if (ClientCache.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ClientCache);
      }
      if (WlId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(WlId);
      }
      if (proxyParams_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProxyParams);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(StatusResponse other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // A nested message present in the source is merged recursively into this one, and an empty
      // target is created first if needed. Fields the source leaves unset are therefore kept here.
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
      // A string overwrites only when the source value is non-empty, so an empty source string
      // never clears a value already present.
      if (other.Token.Length != 0) {
        Token = other.Token;
      }
      if (other.ClientCache.Length != 0) {
        ClientCache = other.ClientCache;
      }
      if (other.WlId.Length != 0) {
        WlId = other.WlId;
      }
      if (other.proxyParams_ != null) {
        if (proxyParams_ == null) {
          ProxyParams = new global::Foundation.UnifiedApi.Rpc.ProxyParams();
        }
        ProxyParams.MergeFrom(other.ProxyParams);
      }
      // Unknown fields from both sides are combined into this message's set.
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
      // Reads tags until ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unhandled tags, including known numbers that arrive with an unexpected wire type,
            // are kept rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // The nested message is created on first sight and then merged into, so a field sent
            // twice is combined rather than replaced.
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
          case 26: {
            // When a string field appears more than once, the last value read wins.
            Token = input.ReadString();
            break;
          }
          case 34: {
            ClientCache = input.ReadString();
            break;
          }
          case 42: {
            WlId = input.ReadString();
            break;
          }
          case 50: {
            // ProxyParams follows the same create-then-merge pattern as the other nested messages.
            if (proxyParams_ == null) {
              ProxyParams = new global::Foundation.UnifiedApi.Rpc.ProxyParams();
            }
            input.ReadMessage(ProxyParams);
            break;
          }
        }
      }
    }

  }

}
