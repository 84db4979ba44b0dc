/*
 * Defines the protobuf message classes for a configuration response and the nested messages it
 * carries: Product entries, CreditCardConfig, GPRConfig, and VpnSdkConfig with its
 * NetworkAvailabilityTest. Every class follows the same cycle. The static Parser creates an empty
 * instance, InternalMergeFrom fills it tag by tag, CalculateSize predicts the encoded length, and
 * InternalWriteTo emits the fields in ascending field-number order while skipping default values.
 * Each instance owns its sub-messages and repeated lists, so Clone deep-copies them while sharing
 * immutable strings. Tags the code does not recognise are kept in _unknownFields and written back
 * out, so a parse followed by a write keeps data these classes do not model.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Rpc {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal sealed partial class ConfigResponse : AbstractResponse<ConfigResponse>, pb::IMessage<ConfigResponse>, pb::IBufferMessage, IResponseMessage<ConfigResponse> {
    /// <summary>
    /// A single static parser whose factory lambda returns a new, empty ConfigResponse for each
    /// parse. Every parsed message therefore starts from the field defaults declared below before
    /// InternalMergeFrom runs.
    /// </summary>
    private static readonly pb::MessageParser<ConfigResponse> _parser = new pb::MessageParser<ConfigResponse>(() => new ConfigResponse());
    /// <summary>
    /// Holds fields whose tags InternalMergeFrom does not recognise. It stays null until the first
    /// such tag arrives, which is why Equals, GetHashCode, CalculateSize and InternalWriteTo each
    /// check or tolerate null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Static access to the shared parser, used when a ConfigResponse is decoded from bytes or
    /// streams rather than built by hand.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static pb::MessageParser<ConfigResponse> Parser { get { return _parser; } }

    /// <summary>
    /// Selects this message's reflection descriptor by position 18 in the reflection class's
    /// message list. The index must keep pointing at this message's entry, because reflection users
    /// such as JsonFormatter in ToString take field names and types from it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Foundation.UnifiedApi.Rpc.UnifiedApiReflection.Descriptor.MessageTypes[18]; }
    }

    /// <summary>
    /// Explicit IMessage implementation that forwards to the static Descriptor, so code holding
    /// only the interface reaches the same descriptor object.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Partial hook called from both constructors. If no other part of this partial class
    /// implements it, C# removes the call, so it costs nothing by default.
    /// </summary>
    partial void OnConstruction();

    /// <summary>
    /// Creates an empty message: sub-messages null, strings empty, repeated lists empty but
    /// non-null, no unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public ConfigResponse() {
      OnConstruction();
    }

    /// <summary>
    /// Deep copy. Sub-messages are cloned when present and left null when absent, repeated lists
    /// are cloned into new lists, and strings are shared because .NET strings are immutable. The
    /// chained this() runs OnConstruction first. The empty lists made by the field initialisers are
    /// then replaced by the clones, which C# allows for readonly fields inside a constructor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public ConfigResponse(ConfigResponse other) : this() {
      responseStatus_ = other.responseStatus_ != null ? other.responseStatus_.Clone() : null;
      configWindows_ = other.configWindows_ != null ? other.configWindows_.Clone() : null;
      products_ = other.products_.Clone();
      server_ = other.server_;
      creditCardConfig_ = other.creditCardConfig_ != null ? other.creditCardConfig_.Clone() : null;
      gprConfig_ = other.gprConfig_ != null ? other.gprConfig_.Clone() : null;
      vpnSdkConfig_ = other.vpnSdkConfig_ != null ? other.vpnSdkConfig_.Clone() : null;
      sdkBlacklist_ = other.sdkBlacklist_.Clone();
      chatUrl_ = other.chatUrl_;
      webkitTriggers_ = other.webkitTriggers_.Clone();
      // Copies the unrecognised fields too, so a clone writes exactly the bytes the source would,
      // including data this class does not understand.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns an independent copy via the copy constructor. Editing the clone's lists or
    /// sub-messages does not affect this instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public ConfigResponse Clone() {
      return new ConfigResponse(this);
    }

    /// <summary>Field number for the "response_status" field.</summary>
    public const int ResponseStatusFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent. InternalWriteTo and CalculateSize skip it then, and
    /// MergeFrom and InternalMergeFrom create an instance on demand before filling it.
    /// </summary>
    private global::Foundation.UnifiedApi.Rpc.ResponseStatus responseStatus_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public global::Foundation.UnifiedApi.Rpc.ResponseStatus ResponseStatus {
      get { return responseStatus_; }
      set {
        responseStatus_ = value;
      }
    }

    /// <summary>Field number for the "configWindows" field.</summary>
    public const int ConfigWindowsFieldNumber = 6;
    /// <summary>
    /// Same presence rules as responseStatus_: null is absent, and any instance, even an empty one,
    /// is written with its tag and a length prefix.
    /// </summary>
    private global::Foundation.UnifiedApi.Rpc.ConfigWindows configWindows_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public global::Foundation.UnifiedApi.Rpc.ConfigWindows ConfigWindows {
      get { return configWindows_; }
      set {
        configWindows_ = value;
      }
    }

    /// <summary>Field number for the "products" field.</summary>
    public const int ProductsFieldNumber = 7;
    /// <summary>
    /// Codec for repeated field 7. Tag 58 is (7 &lt;&lt; 3) | 2, meaning field number 7 with wire
    /// type 2, length-delimited. Each Product is therefore written as its own tagged,
    /// length-prefixed entry, and the parser reads them back one occurrence at a time.
    /// </summary>
    private static readonly pb::FieldCodec<global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product> _repeated_products_codec
        = pb::FieldCodec.ForMessage(58, global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Parser);
    /// <summary>
    /// Readonly and never null. Callers change its contents through Products instead of replacing
    /// the list, which lets Equals, GetHashCode and the write path use it without null checks.
    /// </summary>
    private readonly pbc::RepeatedField<global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product> products_ = new pbc::RepeatedField<global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public pbc::RepeatedField<global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product> Products {
      get { return products_; }
    }

    /// <summary>Field number for the "server" field.</summary>
    public const int ServerFieldNumber = 8;
    /// <summary>
    /// Starts as an empty string rather than null. Together with the null-rejecting setter, this
    /// lets Server.Length be read anywhere below without a null check.
    /// </summary>
    private string server_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public string Server {
      get { return server_; }
      set {
        // ProtoPreconditions.CheckNotNull throws ArgumentNullException for null. Clear this field
        // by assigning an empty string, which the write path then omits.
        server_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "creditCardConfig" field.</summary>
    public const int CreditCardConfigFieldNumber = 9;
    /// <summary>
    /// Null when absent. When present it is written under tag 74, which is (9 &lt;&lt; 3) | 2.
    /// </summary>
    private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig creditCardConfig_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig CreditCardConfig {
      get { return creditCardConfig_; }
      set {
        creditCardConfig_ = value;
      }
    }

    /// <summary>Field number for the "gprConfig" field.</summary>
    public const int GprConfigFieldNumber = 10;
    /// <summary>
    /// Null when absent. When present it is written under tag 82, which is (10 &lt;&lt; 3) | 2.
    /// Field number 11 is not used by this message.
    /// </summary>
    private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.GPRConfig gprConfig_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.GPRConfig GprConfig {
      get { return gprConfig_; }
      set {
        gprConfig_ = value;
      }
    }

    /// <summary>Field number for the "vpnSdkConfig" field.</summary>
    public const int VpnSdkConfigFieldNumber = 12;
    /// <summary>
    /// Null when absent. Tag 98 is (12 &lt;&lt; 3) | 2.
    /// </summary>
    private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig vpnSdkConfig_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig VpnSdkConfig {
      get { return vpnSdkConfig_; }
      set {
        vpnSdkConfig_ = value;
      }
    }

    /// <summary>Field number for the "sdkBlacklist" field.</summary>
    public const int SdkBlacklistFieldNumber = 13;
    /// <summary>
    /// Codec for repeated strings in field 13. Tag 106 is (13 &lt;&lt; 3) | 2, and each string gets
    /// its own tag, so a list of three names costs three tag bytes plus three length-prefixed UTF-8
    /// bodies.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_sdkBlacklist_codec
        = pb::FieldCodec.ForString(106);
    /// <summary>
    /// Never null. Duplicates and order are kept exactly as added or parsed, and Equals compares
    /// the list element by element in order.
    /// </summary>
    private readonly pbc::RepeatedField<string> sdkBlacklist_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public pbc::RepeatedField<string> SdkBlacklist {
      get { return sdkBlacklist_; }
    }

    /// <summary>Field number for the "chatUrl" field.</summary>
    public const int ChatUrlFieldNumber = 14;
    /// <summary>
    /// Same contract as server_: it is never null, and an empty value means absent and is not
    /// written.
    /// </summary>
    private string chatUrl_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public string ChatUrl {
      get { return chatUrl_; }
      set {
        chatUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "webkitTriggers" field.</summary>
    public const int WebkitTriggersFieldNumber = 15;
    /// <summary>
    /// Codec for repeated field 15. Tag 122 is (15 &lt;&lt; 3) | 2. Field 15 is the highest number
    /// whose tag still fits in one varint byte, because 16 &lt;&lt; 3 = 128 already needs a second
    /// byte.
    /// </summary>
    private static readonly pb::FieldCodec<global::Foundation.UnifiedApi.Rpc.WebkitTrigger> _repeated_webkitTriggers_codec
        = pb::FieldCodec.ForMessage(122, global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Parser);
    private readonly pbc::RepeatedField<global::Foundation.UnifiedApi.Rpc.WebkitTrigger> webkitTriggers_ = new pbc::RepeatedField<global::Foundation.UnifiedApi.Rpc.WebkitTrigger>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public pbc::RepeatedField<global::Foundation.UnifiedApi.Rpc.WebkitTrigger> WebkitTriggers {
      get { return webkitTriggers_; }
    }

    /// <summary>
    /// Routes any object through the typed overload. A non-ConfigResponse becomes null through the
    /// as cast and so compares unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ConfigResponse);
    }

    /// <summary>
    /// Compares field by field in declaration order and stops at the first difference. Sub-messages
    /// go through object.Equals, where two nulls are equal and null versus an instance is not.
    /// Repeated lists compare element-wise in order, and strings compare by content. Unknown fields
    /// count as well, so two messages with identical known fields but different unrecognised data
    /// are unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public bool Equals(ConfigResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(ResponseStatus, other.ResponseStatus)) return false;
      if (!object.Equals(ConfigWindows, other.ConfigWindows)) return false;
      if(!products_.Equals(other.products_)) return false;
      if (Server != other.Server) return false;
      if (!object.Equals(CreditCardConfig, other.CreditCardConfig)) return false;
      if (!object.Equals(GprConfig, other.GprConfig)) return false;
      if (!object.Equals(VpnSdkConfig, other.VpnSdkConfig)) return false;
      if(!sdkBlacklist_.Equals(other.sdkBlacklist_)) return false;
      if (ChatUrl != other.ChatUrl) return false;
      if(!webkitTriggers_.Equals(other.webkitTriggers_)) return false;
      // The static object.Equals handles the case where either or both unknown-field sets are
      // still null.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each field that differs from its default. Absent
    /// sub-messages and empty strings add nothing, which keeps the result consistent with Equals.
    /// The three repeated lists are mixed in unconditionally.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (responseStatus_ != null) hash ^= ResponseStatus.GetHashCode();
      if (configWindows_ != null) hash ^= ConfigWindows.GetHashCode();
      hash ^= products_.GetHashCode();
      if (Server.Length != 0) hash ^= Server.GetHashCode();
      if (creditCardConfig_ != null) hash ^= CreditCardConfig.GetHashCode();
      if (gprConfig_ != null) hash ^= GprConfig.GetHashCode();
      if (vpnSdkConfig_ != null) hash ^= VpnSdkConfig.GetHashCode();
      hash ^= sdkBlacklist_.GetHashCode();
      if (ChatUrl.Length != 0) hash ^= ChatUrl.GetHashCode();
      hash ^= webkitTriggers_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Produces JSON-style text through the descriptor for logging and debugging. It is not meant
    /// as the wire form; WriteTo produces that.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Public stream entry point. WriteRawMessage ends up in InternalWriteTo below, so stream and
    /// buffer writers share one encoding body.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Emits fields in ascending field-number order, skipping null sub-messages and empty strings
    /// so that defaults cost no bytes, and appends unknown fields last. Each raw tag is
    /// (fieldNumber &lt;&lt; 3) | wireType; for example, 10 is field 1 and 50 is field 6, both with
    /// wire type 2. WriteMessage puts the sub-message's length before its body, so that length must
    /// come from an accurate CalculateSize.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (responseStatus_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ResponseStatus);
      }
      if (configWindows_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ConfigWindows);
      }
      // An empty list writes nothing. Otherwise each element gets tag 58 followed by its length
      // and encoded body.
      products_.WriteTo(ref output, _repeated_products_codec);
      if (Server.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Server);
      }
      if (creditCardConfig_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(CreditCardConfig);
      }
      if (gprConfig_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(GprConfig);
      }
      if (vpnSdkConfig_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(VpnSdkConfig);
      }
      // Each blacklist string is written separately under tag 106. An empty string inside the list
      // is still written as its own entry, because only singular fields skip empty values.
      sdkBlacklist_.WriteTo(ref output, _repeated_sdkBlacklist_codec);
      if (ChatUrl.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(ChatUrl);
      }
      webkitTriggers_.WriteTo(ref output, _repeated_webkitTriggers_codec);
      // Unrecognised fields collected while parsing are written back after all known ones, which
      // preserves them across a decode and re-encode.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must equal the exact byte count InternalWriteTo produces, because a parent embedding this
    /// message writes that number as its length prefix. Each present singular field costs one tag
    /// byte plus ComputeMessageSize or ComputeStringSize, both of which include the length prefix.
    /// For example, Server = "abc" adds 1 + (1 + 3) = 5 bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (responseStatus_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseStatus);
      }
      if (configWindows_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ConfigWindows);
      }
      // The repeated-field size includes one tag byte and one length prefix per element. For
      // example, two products of 10 bytes each add 2 × (1 + 1 + 10) = 24.
      size += products_.CalculateSize(_repeated_products_codec);
      if (Server.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Server);
      }
      if (creditCardConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CreditCardConfig);
      }
      if (gprConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GprConfig);
      }
      if (vpnSdkConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(VpnSdkConfig);
      }
      size += sdkBlacklist_.CalculateSize(_repeated_sdkBlacklist_codec);
      if (ChatUrl.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ChatUrl);
      }
      size += webkitTriggers_.CalculateSize(_repeated_webkitTriggers_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null argument is ignored. Present sub-messages are merged recursively into this instance's
    /// own object, which is created on demand, rather than assigned. Strings overwrite only when
    /// the other value is non-empty, so a merge can never clear a value back to empty. Repeated
    /// lists are appended rather than replaced: merging a message with two products into one
    /// holding three leaves five.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public void MergeFrom(ConfigResponse other) {
      if (other == null) {
        return;
      }
      if (other.responseStatus_ != null) {
        // Creating the target first means ResponseStatus.MergeFrom always runs on an object owned
        // by this message, never on the other message's instance.
        if (responseStatus_ == null) {
          ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
        }
        ResponseStatus.MergeFrom(other.ResponseStatus);
      }
      if (other.configWindows_ != null) {
        if (configWindows_ == null) {
          ConfigWindows = new global::Foundation.UnifiedApi.Rpc.ConfigWindows();
        }
        ConfigWindows.MergeFrom(other.ConfigWindows);
      }
      // Appends in the other message's order after the existing entries. It does not remove
      // duplicates.
      products_.Add(other.products_);
      // Only a non-empty Server overwrites. For example, this.Server = "a" merged with
      // other.Server = "" keeps "a", while other.Server = "b" replaces it.
      if (other.Server.Length != 0) {
        Server = other.Server;
      }
      if (other.creditCardConfig_ != null) {
        if (creditCardConfig_ == null) {
          CreditCardConfig = new global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig();
        }
        CreditCardConfig.MergeFrom(other.CreditCardConfig);
      }
      if (other.gprConfig_ != null) {
        if (gprConfig_ == null) {
          GprConfig = new global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.GPRConfig();
        }
        GprConfig.MergeFrom(other.GprConfig);
      }
      if (other.vpnSdkConfig_ != null) {
        if (vpnSdkConfig_ == null) {
          VpnSdkConfig = new global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig();
        }
        VpnSdkConfig.MergeFrom(other.VpnSdkConfig);
      }
      sdkBlacklist_.Add(other.sdkBlacklist_);
      if (other.ChatUrl.Length != 0) {
        ChatUrl = other.ChatUrl;
      }
      webkitTriggers_.Add(other.webkitTriggers_);
      // Combines both unknown-field sets. The result may be null when neither side had any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads the encoded message into the existing state instead of resetting it, so calling this
    /// on a populated instance follows the same merge rules as InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, which marks the end of the input or of this message's
    /// length-limited section. Each known tag fills one field. A sub-message appearing twice is
    /// read into the same instance, so the second occurrence merges into the first, while a
    /// repeated singular string replaces the earlier value. Any other tag goes to the default
    /// branch, including a known field number sent with a different wire type and so a different
    /// tag value.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Stores the unrecognised field, whatever its wire type, so InternalWriteTo can emit
            // it again later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Reusing an existing instance makes a repeated occurrence of field 1 a merge into the
            // earlier value rather than a replacement.
            if (responseStatus_ == null) {
              ResponseStatus = new global::Foundation.UnifiedApi.Rpc.ResponseStatus();
            }
            input.ReadMessage(ResponseStatus);
            break;
          }
          case 50: {
            if (configWindows_ == null) {
              ConfigWindows = new global::Foundation.UnifiedApi.Rpc.ConfigWindows();
            }
            input.ReadMessage(ConfigWindows);
            break;
          }
          case 58: {
            // Appends one Product per occurrence of tag 58. Products may be interleaved with other
            // fields on the wire and still collect into one list in arrival order.
            products_.AddEntriesFrom(ref input, _repeated_products_codec);
            break;
          }
          case 66: {
            // The last occurrence wins. If Server appears twice, only the second string remains.
            Server = input.ReadString();
            break;
          }
          case 74: {
            if (creditCardConfig_ == null) {
              CreditCardConfig = new global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig();
            }
            input.ReadMessage(CreditCardConfig);
            break;
          }
          case 82: {
            if (gprConfig_ == null) {
              GprConfig = new global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.GPRConfig();
            }
            input.ReadMessage(GprConfig);
            break;
          }
          case 98: {
            if (vpnSdkConfig_ == null) {
              VpnSdkConfig = new global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig();
            }
            input.ReadMessage(VpnSdkConfig);
            break;
          }
          case 106: {
            // Each occurrence of tag 106 appends one string, in arrival order.
            sdkBlacklist_.AddEntriesFrom(ref input, _repeated_sdkBlacklist_codec);
            break;
          }
          case 114: {
            ChatUrl = input.ReadString();
            break;
          }
          case 122: {
            // Appends one WebkitTrigger per occurrence of tag 122, each parsed through that type's
            // own parser.
            webkitTriggers_.AddEntriesFrom(ref input, _repeated_webkitTriggers_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the ConfigResponse message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static partial class Types {
      internal sealed partial class Product : pb::IMessage<Product>, pb::IBufferMessage {
        /// <summary>
        /// Static parser for Product, the element type of ConfigResponse.Products. Product is a
        /// flat record of 33 fields: strings, unsigned integers, three enum-typed fields, four
        /// bools and one repeated string list, with no nested messages.
        /// </summary>
        private static readonly pb::MessageParser<Product> _parser = new pb::MessageParser<Product>(() => new Product());
        /// <summary>
        /// Unrecognised Product fields, null until the first unknown tag is parsed. Like the outer
        /// message, Product writes them back after its own fields.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static pb::MessageParser<Product> Parser { get { return _parser; } }

        /// <summary>
        /// Product's descriptor is entry 0 in the ConfigResponse descriptor's nested types.
        /// CreditCardConfig, GPRConfig and VpnSdkConfig follow at 1, 2 and 3 below.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Foundation.UnifiedApi.Rpc.ConfigResponse.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>
        /// Same optional partial hook as in ConfigResponse; without an implementation the calls
        /// vanish.
        /// </summary>
        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public Product() {
          OnConstruction();
        }

        /// <summary>
        /// Copies every scalar, enum and string directly, since none of them can be changed in
        /// place. Only screens_, the single repeated field, needs Clone so that two products never
        /// share one list.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public Product(Product other) : this() {
          id_ = other.id_;
          batchId_ = other.batchId_;
          vendorId_ = other.vendorId_;
          type_ = other.type_;
          order_ = other.order_;
          paymentType_ = other.paymentType_;
          vendorPlanId_ = other.vendorPlanId_;
          durationUnit_ = other.durationUnit_;
          durationUnitsNum_ = other.durationUnitsNum_;
          currency_ = other.currency_;
          priceTotal_ = other.priceTotal_;
          pricePerMonth_ = other.pricePerMonth_;
          priceTotalRaw_ = other.priceTotalRaw_;
          pricePerMonthRaw_ = other.pricePerMonthRaw_;
          savePercent_ = other.savePercent_;
          discountPercent_ = other.discountPercent_;
          oldPriceTotal_ = other.oldPriceTotal_;
          oldPriceTotalRaw_ = other.oldPriceTotalRaw_;
          oldPricePerMonth_ = other.oldPricePerMonth_;
          oldPricePerMonthRaw_ = other.oldPricePerMonthRaw_;
          title_ = other.title_;
          description_ = other.description_;
          isOptinTrial_ = other.isOptinTrial_;
          optinTrialDurationUnit_ = other.optinTrialDurationUnit_;
          optinTrialDurationUnitsNum_ = other.optinTrialDurationUnitsNum_;
          isMostPopular_ = other.isMostPopular_;
          isBestPrice_ = other.isBestPrice_;
          linkToWeb_ = other.linkToWeb_;
          screens_ = other.screens_.Clone();
          jsonCustomParams_ = other.jsonCustomParams_;
          isUniqueOffer_ = other.isUniqueOffer_;
          durationName_ = other.durationName_;
          durationDays_ = other.durationDays_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Independent copy. Changes to the copy's Screens list do not reach this product.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public Product Clone() {
          return new Product(this);
        }

        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 1;
        /// <summary>
        /// Field 1, a string that defaults to empty. Like all string fields in Product, it rejects
        /// null in its setter and is omitted from the encoding when empty.
        /// </summary>
        private string id_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string Id {
          get { return id_; }
          set {
            id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "batch_id" field.</summary>
        public const int BatchIdFieldNumber = 2;
        /// <summary>
        /// Unsigned integer encoded as a varint with tag 16, which is (2 &lt;&lt; 3) | 0. Zero is
        /// the default and is never written, so a received 0 and an absent field read back the
        /// same.
        /// </summary>
        private uint batchId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public uint BatchId {
          get { return batchId_; }
          set {
            batchId_ = value;
          }
        }

        /// <summary>Field number for the "vendor_id" field.</summary>
        public const int VendorIdFieldNumber = 3;
        private uint vendorId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public uint VendorId {
          get { return vendorId_; }
          set {
            vendorId_ = value;
          }
        }

        /// <summary>Field number for the "type" field.</summary>
        public const int TypeFieldNumber = 4;
        /// <summary>
        /// Enum fields start at their zero member, UndefinedProductType. InternalWriteTo skips that
        /// member, so it costs no bytes and reads back identically.
        /// </summary>
        private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType type_ = global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType.UndefinedProductType;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType Type {
          get { return type_; }
          set {
            type_ = value;
          }
        }

        /// <summary>Field number for the "order" field.</summary>
        public const int OrderFieldNumber = 5;
        /// <summary>
        /// Plain unsigned number with the same zero-means-absent rule. Nothing in this class sorts
        /// products by it.
        /// </summary>
        private uint order_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public uint Order {
          get { return order_; }
          set {
            order_ = value;
          }
        }

        /// <summary>Field number for the "paymentType" field.</summary>
        public const int PaymentTypeFieldNumber = 6;
        /// <summary>
        /// Starts at UndefinedPaymentType (0) and is written under tag 48, which is (6 &lt;&lt; 3)
        /// | 0.
        /// </summary>
        private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType paymentType_ = global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType.UndefinedPaymentType;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType PaymentType {
          get { return paymentType_; }
          set {
            paymentType_ = value;
          }
        }

        /// <summary>Field number for the "vendorPlanId" field.</summary>
        public const int VendorPlanIdFieldNumber = 7;
        private uint vendorPlanId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public uint VendorPlanId {
          get { return vendorPlanId_; }
          set {
            vendorPlanId_ = value;
          }
        }

        /// <summary>Field number for the "durationUnit" field.</summary>
        public const int DurationUnitFieldNumber = 8;
        /// <summary>
        /// Pairs with durationUnitsNum_ below. The two are stored and encoded independently, and
        /// nothing here checks that they agree.
        /// </summary>
        private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit durationUnit_ = global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit DurationUnit {
          get { return durationUnit_; }
          set {
            durationUnit_ = value;
          }
        }

        /// <summary>Field number for the "durationUnitsNum" field.</summary>
        public const int DurationUnitsNumFieldNumber = 9;
        private uint durationUnitsNum_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public uint DurationUnitsNum {
          get { return durationUnitsNum_; }
          set {
            durationUnitsNum_ = value;
          }
        }

        /// <summary>Field number for the "currency" field.</summary>
        public const int CurrencyFieldNumber = 10;
        /// <summary>
        /// Stored as free text and written under tag 82, which is (10 &lt;&lt; 3) | 2. It is not
        /// validated here.
        /// </summary>
        private string currency_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string Currency {
          get { return currency_; }
          set {
            currency_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "priceTotal" field.</summary>
        public const int PriceTotalFieldNumber = 11;
        /// <summary>
        /// Prices are carried as strings rather than numbers, so this class does no arithmetic,
        /// rounding or format checking on them. Each price field and its Raw counterpart are
        /// separate values that nothing here keeps consistent.
        /// </summary>
        private string priceTotal_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string PriceTotal {
          get { return priceTotal_; }
          set {
            priceTotal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "pricePerMonth" field.</summary>
        public const int PricePerMonthFieldNumber = 12;
        private string pricePerMonth_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string PricePerMonth {
          get { return pricePerMonth_; }
          set {
            pricePerMonth_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "priceTotalRaw" field.</summary>
        public const int PriceTotalRawFieldNumber = 13;
        private string priceTotalRaw_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string PriceTotalRaw {
          get { return priceTotalRaw_; }
          set {
            priceTotalRaw_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "pricePerMonthRaw" field.</summary>
        public const int PricePerMonthRawFieldNumber = 14;
        private string pricePerMonthRaw_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string PricePerMonthRaw {
          get { return pricePerMonthRaw_; }
          set {
            pricePerMonthRaw_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "savePercent" field.</summary>
        public const int SavePercentFieldNumber = 15;
        private string savePercent_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string SavePercent {
          get { return savePercent_; }
          set {
            savePercent_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "discountPercent" field.</summary>
        public const int DiscountPercentFieldNumber = 16;
        /// <summary>
        /// Field 16 is the first Product field whose tag needs two bytes, which is why the size
        /// constants switch from 1 to 2 starting here.
        /// </summary>
        private string discountPercent_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string DiscountPercent {
          get { return discountPercent_; }
          set {
            discountPercent_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "oldPriceTotal" field.</summary>
        public const int OldPriceTotalFieldNumber = 17;
        private string oldPriceTotal_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string OldPriceTotal {
          get { return oldPriceTotal_; }
          set {
            oldPriceTotal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "oldPriceTotalRaw" field.</summary>
        public const int OldPriceTotalRawFieldNumber = 18;
        private string oldPriceTotalRaw_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string OldPriceTotalRaw {
          get { return oldPriceTotalRaw_; }
          set {
            oldPriceTotalRaw_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "oldPricePerMonth" field.</summary>
        public const int OldPricePerMonthFieldNumber = 19;
        private string oldPricePerMonth_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string OldPricePerMonth {
          get { return oldPricePerMonth_; }
          set {
            oldPricePerMonth_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "oldPricePerMonthRaw" field.</summary>
        public const int OldPricePerMonthRawFieldNumber = 20;
        private string oldPricePerMonthRaw_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string OldPricePerMonthRaw {
          get { return oldPricePerMonthRaw_; }
          set {
            oldPricePerMonthRaw_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "title" field.</summary>
        public const int TitleFieldNumber = 21;
        /// <summary>
        /// Field 21, free text, encoded under the two-byte tag 170, 1.
        /// </summary>
        private string title_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string Title {
          get { return title_; }
          set {
            title_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "description" field.</summary>
        public const int DescriptionFieldNumber = 22;
        private string description_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string Description {
          get { return description_; }
          set {
            description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "isOptinTrial" field.</summary>
        public const int IsOptinTrialFieldNumber = 23;
        /// <summary>
        /// Bool with default false. Only true is written, as a single byte under tag 184, which is
        /// (23 &lt;&lt; 3) | 0.
        /// </summary>
        private bool isOptinTrial_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public bool IsOptinTrial {
          get { return isOptinTrial_; }
          set {
            isOptinTrial_ = value;
          }
        }

        /// <summary>Field number for the "optinTrialDurationUnit" field.</summary>
        public const int OptinTrialDurationUnitFieldNumber = 24;
        /// <summary>
        /// Reuses the DurationUnit enum of the main duration, with the same zero-member default
        /// that is never written.
        /// </summary>
        private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit optinTrialDurationUnit_ = global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit OptinTrialDurationUnit {
          get { return optinTrialDurationUnit_; }
          set {
            optinTrialDurationUnit_ = value;
          }
        }

        /// <summary>Field number for the "optinTrialDurationUnitsNum" field.</summary>
        public const int OptinTrialDurationUnitsNumFieldNumber = 25;
        private uint optinTrialDurationUnitsNum_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public uint OptinTrialDurationUnitsNum {
          get { return optinTrialDurationUnitsNum_; }
          set {
            optinTrialDurationUnitsNum_ = value;
          }
        }

        /// <summary>Field number for the "isMostPopular" field.</summary>
        public const int IsMostPopularFieldNumber = 26;
        /// <summary>
        /// Bool flag. MergeFrom copies it only when the other product has it true, so merging can
        /// set it but never clear it.
        /// </summary>
        private bool isMostPopular_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public bool IsMostPopular {
          get { return isMostPopular_; }
          set {
            isMostPopular_ = value;
          }
        }

        /// <summary>Field number for the "isBestPrice" field.</summary>
        public const int IsBestPriceFieldNumber = 27;
        private bool isBestPrice_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public bool IsBestPrice {
          get { return isBestPrice_; }
          set {
            isBestPrice_ = value;
          }
        }

        /// <summary>Field number for the "linkToWeb" field.</summary>
        public const int LinkToWebFieldNumber = 28;
        /// <summary>
        /// Field 28, free text. Tag 226 is (28 &lt;&lt; 3) | 2.
        /// </summary>
        private string linkToWeb_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string LinkToWeb {
          get { return linkToWeb_; }
          set {
            linkToWeb_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "screens" field.</summary>
        public const int ScreensFieldNumber = 29;
        /// <summary>
        /// Codec for repeated strings in field 29. Tag 234 is (29 &lt;&lt; 3) | 2 and exceeds 127,
        /// so every entry carries a two-byte tag, 234 followed by 1.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_screens_codec
            = pb::FieldCodec.ForString(234);
        /// <summary>
        /// The only repeated field in Product. It is never null, it keeps duplicates and order, and
        /// it is the only field the copy constructor has to clone.
        /// </summary>
        private readonly pbc::RepeatedField<string> screens_ = new pbc::RepeatedField<string>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public pbc::RepeatedField<string> Screens {
          get { return screens_; }
        }

        /// <summary>Field number for the "jsonCustomParams" field.</summary>
        public const int JsonCustomParamsFieldNumber = 30;
        /// <summary>
        /// Holds its contents as an opaque string. This class neither parses nor validates it as
        /// JSON.
        /// </summary>
        private string jsonCustomParams_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string JsonCustomParams {
          get { return jsonCustomParams_; }
          set {
            jsonCustomParams_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "isUniqueOffer" field.</summary>
        public const int IsUniqueOfferFieldNumber = 31;
        /// <summary>
        /// Bool flag with the same rules as the others: false is never written, and merging cannot
        /// turn true back to false.
        /// </summary>
        private bool isUniqueOffer_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public bool IsUniqueOffer {
          get { return isUniqueOffer_; }
          set {
            isUniqueOffer_ = value;
          }
        }

        /// <summary>Field number for the "durationName" field.</summary>
        public const int DurationNameFieldNumber = 32;
        /// <summary>
        /// Field 32 has tag (32 &lt;&lt; 3) | 2 = 258, which is written as the two varint bytes 130
        /// and 2.
        /// </summary>
        private string durationName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string DurationName {
          get { return durationName_; }
          set {
            durationName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "durationDays" field.</summary>
        public const int DurationDaysFieldNumber = 33;
        /// <summary>
        /// Field 33, the highest field number in Product. It is a string despite the name, and it
        /// is written under tag 266, encoded as 138 and 2.
        /// </summary>
        private string durationDays_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string DurationDays {
          get { return durationDays_; }
          set {
            durationDays_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Routes any object through the typed overload; non-Product arguments compare unequal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override bool Equals(object other) {
          return Equals(other as Product);
        }

        /// <summary>
        /// Compares all 33 fields in field-number order and returns at the first mismatch, then
        /// compares unknown fields. Strings compare by content, enums by numeric value, and Screens
        /// element by element in order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public bool Equals(Product other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Id != other.Id) return false;
          if (BatchId != other.BatchId) return false;
          if (VendorId != other.VendorId) return false;
          if (Type != other.Type) return false;
          if (Order != other.Order) return false;
          if (PaymentType != other.PaymentType) return false;
          if (VendorPlanId != other.VendorPlanId) return false;
          if (DurationUnit != other.DurationUnit) return false;
          if (DurationUnitsNum != other.DurationUnitsNum) return false;
          if (Currency != other.Currency) return false;
          if (PriceTotal != other.PriceTotal) return false;
          if (PricePerMonth != other.PricePerMonth) return false;
          if (PriceTotalRaw != other.PriceTotalRaw) return false;
          if (PricePerMonthRaw != other.PricePerMonthRaw) return false;
          if (SavePercent != other.SavePercent) return false;
          if (DiscountPercent != other.DiscountPercent) return false;
          if (OldPriceTotal != other.OldPriceTotal) return false;
          if (OldPriceTotalRaw != other.OldPriceTotalRaw) return false;
          if (OldPricePerMonth != other.OldPricePerMonth) return false;
          if (OldPricePerMonthRaw != other.OldPricePerMonthRaw) return false;
          if (Title != other.Title) return false;
          if (Description != other.Description) return false;
          if (IsOptinTrial != other.IsOptinTrial) return false;
          if (OptinTrialDurationUnit != other.OptinTrialDurationUnit) return false;
          if (OptinTrialDurationUnitsNum != other.OptinTrialDurationUnitsNum) return false;
          if (IsMostPopular != other.IsMostPopular) return false;
          if (IsBestPrice != other.IsBestPrice) return false;
          if (LinkToWeb != other.LinkToWeb) return false;
          if(!screens_.Equals(other.screens_)) return false;
          if (JsonCustomParams != other.JsonCustomParams) return false;
          if (IsUniqueOffer != other.IsUniqueOffer) return false;
          if (DurationName != other.DurationName) return false;
          if (DurationDays != other.DurationDays) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts at 1 and XORs in each field that differs from its default. Empty strings, zero
        /// numbers, false bools and Undefined enum members contribute nothing, which matches Equals
        /// treating them as equal. Screens is mixed in unconditionally.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          if (Id.Length != 0) hash ^= Id.GetHashCode();
          if (BatchId != 0) hash ^= BatchId.GetHashCode();
          if (VendorId != 0) hash ^= VendorId.GetHashCode();
          if (Type != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType.UndefinedProductType) hash ^= Type.GetHashCode();
          if (Order != 0) hash ^= Order.GetHashCode();
          if (PaymentType != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType.UndefinedPaymentType) hash ^= PaymentType.GetHashCode();
          if (VendorPlanId != 0) hash ^= VendorPlanId.GetHashCode();
          if (DurationUnit != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit) hash ^= DurationUnit.GetHashCode();
          if (DurationUnitsNum != 0) hash ^= DurationUnitsNum.GetHashCode();
          if (Currency.Length != 0) hash ^= Currency.GetHashCode();
          if (PriceTotal.Length != 0) hash ^= PriceTotal.GetHashCode();
          if (PricePerMonth.Length != 0) hash ^= PricePerMonth.GetHashCode();
          if (PriceTotalRaw.Length != 0) hash ^= PriceTotalRaw.GetHashCode();
          if (PricePerMonthRaw.Length != 0) hash ^= PricePerMonthRaw.GetHashCode();
          if (SavePercent.Length != 0) hash ^= SavePercent.GetHashCode();
          if (DiscountPercent.Length != 0) hash ^= DiscountPercent.GetHashCode();
          if (OldPriceTotal.Length != 0) hash ^= OldPriceTotal.GetHashCode();
          if (OldPriceTotalRaw.Length != 0) hash ^= OldPriceTotalRaw.GetHashCode();
          if (OldPricePerMonth.Length != 0) hash ^= OldPricePerMonth.GetHashCode();
          if (OldPricePerMonthRaw.Length != 0) hash ^= OldPricePerMonthRaw.GetHashCode();
          if (Title.Length != 0) hash ^= Title.GetHashCode();
          if (Description.Length != 0) hash ^= Description.GetHashCode();
          if (IsOptinTrial != false) hash ^= IsOptinTrial.GetHashCode();
          if (OptinTrialDurationUnit != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit) hash ^= OptinTrialDurationUnit.GetHashCode();
          if (OptinTrialDurationUnitsNum != 0) hash ^= OptinTrialDurationUnitsNum.GetHashCode();
          if (IsMostPopular != false) hash ^= IsMostPopular.GetHashCode();
          if (IsBestPrice != false) hash ^= IsBestPrice.GetHashCode();
          if (LinkToWeb.Length != 0) hash ^= LinkToWeb.GetHashCode();
          hash ^= screens_.GetHashCode();
          if (JsonCustomParams.Length != 0) hash ^= JsonCustomParams.GetHashCode();
          if (IsUniqueOffer != false) hash ^= IsUniqueOffer.GetHashCode();
          if (DurationName.Length != 0) hash ^= DurationName.GetHashCode();
          if (DurationDays.Length != 0) hash ^= DurationDays.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        /// <summary>
        /// JSON-style diagnostic text built through the descriptor. It is for logs and debugging,
        /// not for the wire.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        /// <summary>
        /// Writes fields 1 to 33 in ascending order, skipping defaults. Tags for fields 1 to 15 fit
        /// in one byte. From field 16 on they take two varint bytes: the low seven bits come first
        /// with the continuation bit set, then the remaining bits. For example, DurationName's tag
        /// 258 becomes 130 (2 + 128) and then 2 (258 &gt;&gt; 7).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (Id.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Id);
          }
          if (BatchId != 0) {
            // Tag 16 is (2 << 3) | 0, meaning wire type 0, a varint. BatchId follows as an
            // unsigned varint, for example 300 encoded in two bytes.
            output.WriteRawTag(16);
            output.WriteUInt32(BatchId);
          }
          if (VendorId != 0) {
            output.WriteRawTag(24);
            output.WriteUInt32(VendorId);
          }
          if (Type != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType.UndefinedProductType) {
            output.WriteRawTag(32);
            // The enum is written as its integer value. An unnamed number received earlier is sent
            // back unchanged.
            output.WriteEnum((int) Type);
          }
          if (Order != 0) {
            output.WriteRawTag(40);
            output.WriteUInt32(Order);
          }
          if (PaymentType != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType.UndefinedPaymentType) {
            output.WriteRawTag(48);
            output.WriteEnum((int) PaymentType);
          }
          if (VendorPlanId != 0) {
            output.WriteRawTag(56);
            output.WriteUInt32(VendorPlanId);
          }
          if (DurationUnit != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit) {
            output.WriteRawTag(64);
            output.WriteEnum((int) DurationUnit);
          }
          if (DurationUnitsNum != 0) {
            output.WriteRawTag(72);
            output.WriteUInt32(DurationUnitsNum);
          }
          if (Currency.Length != 0) {
            output.WriteRawTag(82);
            output.WriteString(Currency);
          }
          if (PriceTotal.Length != 0) {
            output.WriteRawTag(90);
            output.WriteString(PriceTotal);
          }
          if (PricePerMonth.Length != 0) {
            output.WriteRawTag(98);
            output.WriteString(PricePerMonth);
          }
          if (PriceTotalRaw.Length != 0) {
            output.WriteRawTag(106);
            output.WriteString(PriceTotalRaw);
          }
          if (PricePerMonthRaw.Length != 0) {
            output.WriteRawTag(114);
            output.WriteString(PricePerMonthRaw);
          }
          if (SavePercent.Length != 0) {
            output.WriteRawTag(122);
            output.WriteString(SavePercent);
          }
          if (DiscountPercent.Length != 0) {
            // Tag 130 is (16 << 3) | 2. Because it is at least 128 it takes two bytes, 130 and 1.
            output.WriteRawTag(130, 1);
            output.WriteString(DiscountPercent);
          }
          if (OldPriceTotal.Length != 0) {
            output.WriteRawTag(138, 1);
            output.WriteString(OldPriceTotal);
          }
          if (OldPriceTotalRaw.Length != 0) {
            output.WriteRawTag(146, 1);
            output.WriteString(OldPriceTotalRaw);
          }
          if (OldPricePerMonth.Length != 0) {
            output.WriteRawTag(154, 1);
            output.WriteString(OldPricePerMonth);
          }
          if (OldPricePerMonthRaw.Length != 0) {
            output.WriteRawTag(162, 1);
            output.WriteString(OldPricePerMonthRaw);
          }
          if (Title.Length != 0) {
            output.WriteRawTag(170, 1);
            output.WriteString(Title);
          }
          if (Description.Length != 0) {
            output.WriteRawTag(178, 1);
            output.WriteString(Description);
          }
          if (IsOptinTrial != false) {
            // Tag 184 is (23 << 3) | 0. WriteBool then emits the single byte 1, because only true
            // reaches this branch.
            output.WriteRawTag(184, 1);
            output.WriteBool(IsOptinTrial);
          }
          if (OptinTrialDurationUnit != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit) {
            output.WriteRawTag(192, 1);
            output.WriteEnum((int) OptinTrialDurationUnit);
          }
          if (OptinTrialDurationUnitsNum != 0) {
            output.WriteRawTag(200, 1);
            output.WriteUInt32(OptinTrialDurationUnitsNum);
          }
          if (IsMostPopular != false) {
            output.WriteRawTag(208, 1);
            output.WriteBool(IsMostPopular);
          }
          if (IsBestPrice != false) {
            output.WriteRawTag(216, 1);
            output.WriteBool(IsBestPrice);
          }
          if (LinkToWeb.Length != 0) {
            output.WriteRawTag(226, 1);
            output.WriteString(LinkToWeb);
          }
          // One two-byte tag (234, 1) plus a length-prefixed string per entry. An empty list
          // writes nothing.
          screens_.WriteTo(ref output, _repeated_screens_codec);
          if (JsonCustomParams.Length != 0) {
            output.WriteRawTag(242, 1);
            output.WriteString(JsonCustomParams);
          }
          if (IsUniqueOffer != false) {
            output.WriteRawTag(248, 1);
            output.WriteBool(IsUniqueOffer);
          }
          if (DurationName.Length != 0) {
            output.WriteRawTag(130, 2);
            output.WriteString(DurationName);
          }
          if (DurationDays.Length != 0) {
            output.WriteRawTag(138, 2);
            output.WriteString(DurationDays);
          }
          // Unknown Product fields go last, after field 33, matching the order ConfigResponse
          // uses.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Must equal the bytes InternalWriteTo emits, because ConfigResponse uses it for each
        /// product's length prefix. Fields 1 to 15 add one tag byte and fields 16 to 33 add two.
        /// ComputeStringSize counts the length prefix plus the UTF-8 bytes. For example, Title =
        /// "Pro" adds 2 + (1 + 3) = 6.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (Id.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
          }
          if (BatchId != 0) {
            // A varint takes one byte per seven bits of value. For example, BatchId = 300 needs
            // two bytes, so the field adds 1 + 2 = 3.
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BatchId);
          }
          if (VendorId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(VendorId);
          }
          if (Type != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType.UndefinedProductType) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
          }
          if (Order != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Order);
          }
          if (PaymentType != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType.UndefinedPaymentType) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PaymentType);
          }
          if (VendorPlanId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(VendorPlanId);
          }
          if (DurationUnit != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DurationUnit);
          }
          if (DurationUnitsNum != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DurationUnitsNum);
          }
          if (Currency.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Currency);
          }
          if (PriceTotal.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(PriceTotal);
          }
          if (PricePerMonth.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(PricePerMonth);
          }
          if (PriceTotalRaw.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(PriceTotalRaw);
          }
          if (PricePerMonthRaw.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(PricePerMonthRaw);
          }
          if (SavePercent.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(SavePercent);
          }
          if (DiscountPercent.Length != 0) {
            // From here the tag cost is 2, because field numbers of 16 and above produce tags of
            // 128 or more, which need two varint bytes.
            size += 2 + pb::CodedOutputStream.ComputeStringSize(DiscountPercent);
          }
          if (OldPriceTotal.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(OldPriceTotal);
          }
          if (OldPriceTotalRaw.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(OldPriceTotalRaw);
          }
          if (OldPricePerMonth.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(OldPricePerMonth);
          }
          if (OldPricePerMonthRaw.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(OldPricePerMonthRaw);
          }
          if (Title.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(Title);
          }
          if (Description.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(Description);
          }
          if (IsOptinTrial != false) {
            // A true bool encodes as a single byte, so the field costs a two-byte tag plus one
            // byte of value.
            size += 2 + 1;
          }
          if (OptinTrialDurationUnit != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit) {
            size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) OptinTrialDurationUnit);
          }
          if (OptinTrialDurationUnitsNum != 0) {
            size += 2 + pb::CodedOutputStream.ComputeUInt32Size(OptinTrialDurationUnitsNum);
          }
          if (IsMostPopular != false) {
            size += 2 + 1;
          }
          if (IsBestPrice != false) {
            size += 2 + 1;
          }
          if (LinkToWeb.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(LinkToWeb);
          }
          // Covers every Screens entry, two tag bytes each plus its string size. An empty list
          // adds 0.
          size += screens_.CalculateSize(_repeated_screens_codec);
          if (JsonCustomParams.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(JsonCustomParams);
          }
          if (IsUniqueOffer != false) {
            size += 2 + 1;
          }
          if (DurationName.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(DurationName);
          }
          if (DurationDays.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(DurationDays);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// A null argument is ignored. Every singular field is copied only when the other product
        /// holds a non-default value: a non-empty string, a non-zero number, true, or a defined
        /// enum member. Merging can therefore set values but never reset them to empty, zero, false
        /// or Undefined. Screens is appended, and unknown fields are combined.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void MergeFrom(Product other) {
          if (other == null) {
            return;
          }
          if (other.Id.Length != 0) {
            Id = other.Id;
          }
          if (other.BatchId != 0) {
            BatchId = other.BatchId;
          }
          if (other.VendorId != 0) {
            VendorId = other.VendorId;
          }
          if (other.Type != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType.UndefinedProductType) {
            Type = other.Type;
          }
          if (other.Order != 0) {
            Order = other.Order;
          }
          if (other.PaymentType != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType.UndefinedPaymentType) {
            PaymentType = other.PaymentType;
          }
          if (other.VendorPlanId != 0) {
            VendorPlanId = other.VendorPlanId;
          }
          if (other.DurationUnit != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit) {
            DurationUnit = other.DurationUnit;
          }
          if (other.DurationUnitsNum != 0) {
            DurationUnitsNum = other.DurationUnitsNum;
          }
          if (other.Currency.Length != 0) {
            Currency = other.Currency;
          }
          if (other.PriceTotal.Length != 0) {
            PriceTotal = other.PriceTotal;
          }
          if (other.PricePerMonth.Length != 0) {
            PricePerMonth = other.PricePerMonth;
          }
          if (other.PriceTotalRaw.Length != 0) {
            PriceTotalRaw = other.PriceTotalRaw;
          }
          if (other.PricePerMonthRaw.Length != 0) {
            PricePerMonthRaw = other.PricePerMonthRaw;
          }
          if (other.SavePercent.Length != 0) {
            SavePercent = other.SavePercent;
          }
          if (other.DiscountPercent.Length != 0) {
            DiscountPercent = other.DiscountPercent;
          }
          if (other.OldPriceTotal.Length != 0) {
            OldPriceTotal = other.OldPriceTotal;
          }
          if (other.OldPriceTotalRaw.Length != 0) {
            OldPriceTotalRaw = other.OldPriceTotalRaw;
          }
          if (other.OldPricePerMonth.Length != 0) {
            OldPricePerMonth = other.OldPricePerMonth;
          }
          if (other.OldPricePerMonthRaw.Length != 0) {
            OldPricePerMonthRaw = other.OldPricePerMonthRaw;
          }
          if (other.Title.Length != 0) {
            Title = other.Title;
          }
          if (other.Description.Length != 0) {
            Description = other.Description;
          }
          if (other.IsOptinTrial != false) {
            // A false value in the other product is indistinguishable from absent, so this branch
            // never copies false.
            IsOptinTrial = other.IsOptinTrial;
          }
          if (other.OptinTrialDurationUnit != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit.UndefinedDurationUnit) {
            OptinTrialDurationUnit = other.OptinTrialDurationUnit;
          }
          if (other.OptinTrialDurationUnitsNum != 0) {
            OptinTrialDurationUnitsNum = other.OptinTrialDurationUnitsNum;
          }
          if (other.IsMostPopular != false) {
            IsMostPopular = other.IsMostPopular;
          }
          if (other.IsBestPrice != false) {
            IsBestPrice = other.IsBestPrice;
          }
          if (other.LinkToWeb.Length != 0) {
            LinkToWeb = other.LinkToWeb;
          }
          // Appends the other product's screens after the existing ones, keeping any duplicates.
          screens_.Add(other.screens_);
          if (other.JsonCustomParams.Length != 0) {
            JsonCustomParams = other.JsonCustomParams;
          }
          if (other.IsUniqueOffer != false) {
            IsUniqueOffer = other.IsUniqueOffer;
          }
          if (other.DurationName.Length != 0) {
            DurationName = other.DurationName;
          }
          if (other.DurationDays.Length != 0) {
            DurationDays = other.DurationDays;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Decodes onto the current state, so fields already set remain unless the input carries
        /// new values for them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Each case label is the full tag value returned by ReadTag, so two-byte tags appear as
        /// 130, 138 and so on up to 266. Singular fields take the last value seen. Screens appends
        /// one entry per occurrence. Anything unmatched, including a known field number with an
        /// unexpected wire type, is kept in _unknownFields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                // Keeps any unrecognised field so it survives a later write of this product.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                Id = input.ReadString();
                break;
              }
              case 16: {
                BatchId = input.ReadUInt32();
                break;
              }
              case 24: {
                VendorId = input.ReadUInt32();
                break;
              }
              case 32: {
                // ReadEnum returns an int, and a C# cast to an enum does not check the range. A
                // number such as 9 is therefore kept as an unnamed ProductType value rather than
                // moved to unknown fields.
                Type = (global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType) input.ReadEnum();
                break;
              }
              case 40: {
                Order = input.ReadUInt32();
                break;
              }
              case 48: {
                PaymentType = (global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType) input.ReadEnum();
                break;
              }
              case 56: {
                VendorPlanId = input.ReadUInt32();
                break;
              }
              case 64: {
                DurationUnit = (global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit) input.ReadEnum();
                break;
              }
              case 72: {
                DurationUnitsNum = input.ReadUInt32();
                break;
              }
              case 82: {
                Currency = input.ReadString();
                break;
              }
              case 90: {
                PriceTotal = input.ReadString();
                break;
              }
              case 98: {
                PricePerMonth = input.ReadString();
                break;
              }
              case 106: {
                PriceTotalRaw = input.ReadString();
                break;
              }
              case 114: {
                PricePerMonthRaw = input.ReadString();
                break;
              }
              case 122: {
                SavePercent = input.ReadString();
                break;
              }
              case 130: {
                // Reached for tag 130, the two-byte tag of field 16, which ReadTag has already
                // assembled into a single number.
                DiscountPercent = input.ReadString();
                break;
              }
              case 138: {
                OldPriceTotal = input.ReadString();
                break;
              }
              case 146: {
                OldPriceTotalRaw = input.ReadString();
                break;
              }
              case 154: {
                OldPricePerMonth = input.ReadString();
                break;
              }
              case 162: {
                OldPricePerMonthRaw = input.ReadString();
                break;
              }
              case 170: {
                Title = input.ReadString();
                break;
              }
              case 178: {
                Description = input.ReadString();
                break;
              }
              case 184: {
                IsOptinTrial = input.ReadBool();
                break;
              }
              case 192: {
                OptinTrialDurationUnit = (global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit) input.ReadEnum();
                break;
              }
              case 200: {
                OptinTrialDurationUnitsNum = input.ReadUInt32();
                break;
              }
              case 208: {
                IsMostPopular = input.ReadBool();
                break;
              }
              case 216: {
                IsBestPrice = input.ReadBool();
                break;
              }
              case 226: {
                LinkToWeb = input.ReadString();
                break;
              }
              case 234: {
                // Appends one screen per occurrence of tag 234.
                screens_.AddEntriesFrom(ref input, _repeated_screens_codec);
                break;
              }
              case 242: {
                JsonCustomParams = input.ReadString();
                break;
              }
              case 248: {
                IsUniqueOffer = input.ReadBool();
                break;
              }
              case 258: {
                // Tag 258 is field 32 with wire type 2, assembled by ReadTag from the bytes 130
                // and 2.
                DurationName = input.ReadString();
                break;
              }
              case 266: {
                DurationDays = input.ReadString();
                break;
              }
            }
          }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the Product message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static partial class Types {
          /// <summary>
          /// The zero member UndefinedProductType is the default; InternalWriteTo omits it and
          /// GetHashCode ignores it. OriginalName keeps the schema spelling, which reflection-based
          /// JSON formatting uses for names.
          /// </summary>
          internal enum ProductType {
            /// <summary>
            /// Default
            /// </summary>
            [pbr::OriginalName("UNDEFINED_ProductType")] UndefinedProductType = 0,
            [pbr::OriginalName("ELITE")] Elite = 1,
            [pbr::OriginalName("SPEED")] Speed = 2,
            [pbr::OriginalName("EXTRA_5_DEVICES")] Extra5Devices = 3,
            [pbr::OriginalName("TURBO")] Turbo = 4,
          }

          /// <summary>
          /// Zero, UndefinedPaymentType, is the default and is never written. Values other than 1
          /// and 2 can still arrive through the unchecked cast in InternalMergeFrom.
          /// </summary>
          internal enum PaymentType {
            /// <summary>
            /// Default
            /// </summary>
            [pbr::OriginalName("UNDEFINED_PaymentType")] UndefinedPaymentType = 0,
            [pbr::OriginalName("ONE_TIME")] OneTime = 1,
            [pbr::OriginalName("SUBSCRIPTION")] Subscription = 2,
          }

          /// <summary>
          /// Shared by DurationUnit and OptinTrialDurationUnit. Zero, UndefinedDurationUnit, means
          /// absent in both fields.
          /// </summary>
          internal enum DurationUnit {
            /// <summary>
            /// Default
            /// </summary>
            [pbr::OriginalName("UNDEFINED_DurationUnit")] UndefinedDurationUnit = 0,
            [pbr::OriginalName("DAY")] Day = 1,
            [pbr::OriginalName("WEEK")] Week = 2,
            [pbr::OriginalName("MONTH")] Month = 3,
            [pbr::OriginalName("YEAR")] Year = 4,
            [pbr::OriginalName("LIFETIME")] Lifetime = 5,
          }

        }
        #endregion

      }

      internal sealed partial class CreditCardConfig : pb::IMessage<CreditCardConfig>, pb::IBufferMessage {
        /// <summary>
        /// Static parser for CreditCardConfig, a two-field message: a FormType enum and the
        /// StripePublicKey string. It is entry 1 among ConfigResponse's nested descriptors.
        /// </summary>
        private static readonly pb::MessageParser<CreditCardConfig> _parser = new pb::MessageParser<CreditCardConfig>(() => new CreditCardConfig());
        /// <summary>
        /// Unrecognised CreditCardConfig fields. Null until parsing meets one, and written back
        /// after the two known fields.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static pb::MessageParser<CreditCardConfig> Parser { get { return _parser; } }

        /// <summary>
        /// Looks up entry 1 in ConfigResponse's nested types. The index must match this message's
        /// position there.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Foundation.UnifiedApi.Rpc.ConfigResponse.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public CreditCardConfig() {
          OnConstruction();
        }

        /// <summary>
        /// Both fields are immutable values, so a plain copy suffices. Only the unknown-field set
        /// needs cloning.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public CreditCardConfig(CreditCardConfig other) : this() {
          formType_ = other.formType_;
          stripePublicKey_ = other.stripePublicKey_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public CreditCardConfig Clone() {
          return new CreditCardConfig(this);
        }

        /// <summary>Field number for the "formType" field.</summary>
        public const int FormTypeFieldNumber = 1;
        /// <summary>
        /// Defaults to UndefinedFormType (0), which is omitted when writing and ignored by
        /// GetHashCode.
        /// </summary>
        private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType formType_ = global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType.UndefinedFormType;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType FormType {
          get { return formType_; }
          set {
            formType_ = value;
          }
        }

        /// <summary>Field number for the "stripePublicKey" field.</summary>
        public const int StripePublicKeyFieldNumber = 2;
        /// <summary>
        /// A string like any other here. It defaults to empty, rejects null in its setter, and is
        /// not checked for format.
        /// </summary>
        private string stripePublicKey_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public string StripePublicKey {
          get { return stripePublicKey_; }
          set {
            stripePublicKey_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override bool Equals(object other) {
          return Equals(other as CreditCardConfig);
        }

        /// <summary>
        /// Equal when both fields and the unknown fields match. Reference equality short-circuits
        /// to true, and null gives false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public bool Equals(CreditCardConfig other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (FormType != other.FormType) return false;
          if (StripePublicKey != other.StripePublicKey) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts at 1 and mixes in only non-default fields and any unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          if (FormType != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType.UndefinedFormType) hash ^= FormType.GetHashCode();
          if (StripePublicKey.Length != 0) hash ^= StripePublicKey.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        /// <summary>
        /// Tag 8 is (1 &lt;&lt; 3) | 0, so FormType goes out as a varint. Tag 18 is (2 &lt;&lt; 3)
        /// | 2, so StripePublicKey is length-prefixed. Defaults are skipped, so an empty
        /// CreditCardConfig encodes to zero bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (FormType != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType.UndefinedFormType) {
            output.WriteRawTag(8);
            output.WriteEnum((int) FormType);
          }
          if (StripePublicKey.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(StripePublicKey);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// One tag byte per present field plus its varint or length-prefixed size. For example,
        /// FormType = ShortForm adds 1 + 1 = 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (FormType != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType.UndefinedFormType) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FormType);
          }
          if (StripePublicKey.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(StripePublicKey);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Copies FormType only when it is defined in the other message, and StripePublicKey only
        /// when it is non-empty. Merging therefore cannot reset either value to its default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void MergeFrom(CreditCardConfig other) {
          if (other == null) {
            return;
          }
          if (other.FormType != global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType.UndefinedFormType) {
            FormType = other.FormType;
          }
          if (other.StripePublicKey.Length != 0) {
            StripePublicKey = other.StripePublicKey;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Loops until ReadTag returns 0. Tag 8 reads an enum through an unchecked cast, tag 18
        /// reads a string, and anything else goes to unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                FormType = (global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType) input.ReadEnum();
                break;
              }
              case 18: {
                StripePublicKey = input.ReadString();
                break;
              }
            }
          }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the CreditCardConfig message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static partial class Types {
          /// <summary>
          /// The zero member is the default and is never written. Numbers outside the named members
          /// survive parsing as unnamed values.
          /// </summary>
          internal enum FormType {
            [pbr::OriginalName("UNDEFINED_FormType")] UndefinedFormType = 0,
            [pbr::OriginalName("LONG_FORM")] LongForm = 1,
            [pbr::OriginalName("SHORT_FORM")] ShortForm = 2,
            [pbr::OriginalName("SHORT_FORM_WITH_ZIP")] ShortFormWithZip = 3,
          }

        }
        #endregion

      }

      internal sealed partial class GPRConfig : pb::IMessage<GPRConfig>, pb::IBufferMessage {
        /// <summary>
        /// Static parser for GPRConfig, which consists of three repeated string lists and no
        /// singular fields. Every operation below therefore works list by list.
        /// </summary>
        private static readonly pb::MessageParser<GPRConfig> _parser = new pb::MessageParser<GPRConfig>(() => new GPRConfig());
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>Field number for the "primary" field.</summary>
        public const int PrimaryFieldNumber = 1;
        /// <summary>
        /// Codec for field 1, with tag 10 = (1 &lt;&lt; 3) | 2. Each string in Primary is written
        /// as its own tagged entry.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_primary_codec
            = pb::FieldCodec.ForString(10);
        /// <summary>
        /// Never null and readonly. The contents change through the Primary property, and
        /// duplicates and order are preserved.
        /// </summary>
        private readonly pbc::RepeatedField<string> primary_ = new pbc::RepeatedField<string>();

        /// <summary>Field number for the "backup" field.</summary>
        public const int BackupFieldNumber = 2;
        /// <summary>
        /// Codec for field 2, with tag 18 = (2 &lt;&lt; 3) | 2.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_backup_codec
            = pb::FieldCodec.ForString(18);
        private readonly pbc::RepeatedField<string> backup_ = new pbc::RepeatedField<string>();

        /// <summary>Field number for the "featureBlacklist" field.</summary>
        public const int FeatureBlacklistFieldNumber = 3;
        /// <summary>
        /// Codec for field 3, with tag 26 = (3 &lt;&lt; 3) | 2.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_featureBlacklist_codec
            = pb::FieldCodec.ForString(26);
        private readonly pbc::RepeatedField<string> featureBlacklist_ = new pbc::RepeatedField<string>();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static pb::MessageParser<GPRConfig> Parser { get { return _parser; } }

        /// <summary>
        /// Entry 2 among ConfigResponse's nested descriptors.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Foundation.UnifiedApi.Rpc.ConfigResponse.Descriptor.NestedTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public GPRConfig() {
          OnConstruction();
        }

        /// <summary>
        /// Clones each of the three lists so the copy's lists are separate from the source's. The
        /// strings themselves are shared, since they are immutable.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public GPRConfig(GPRConfig other) : this() {
          primary_ = other.primary_.Clone();
          backup_ = other.backup_.Clone();
          featureBlacklist_ = other.featureBlacklist_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public GPRConfig Clone() {
          return new GPRConfig(this);
        }

        /// <summary>
        /// Live list without a setter. Callers add or remove entries directly, and those changes
        /// appear in the next write.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public pbc::RepeatedField<string> Primary {
          get { return primary_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public pbc::RepeatedField<string> Backup {
          get { return backup_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public pbc::RepeatedField<string> FeatureBlacklist {
          get { return featureBlacklist_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override bool Equals(object other) {
          return Equals(other as GPRConfig);
        }

        /// <summary>
        /// Each list must match element by element in order, so ["a","b"] and ["b","a"] are
        /// unequal. Unknown fields are compared last.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public bool Equals(GPRConfig other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if(!primary_.Equals(other.primary_)) return false;
          if(!backup_.Equals(other.backup_)) return false;
          if(!featureBlacklist_.Equals(other.featureBlacklist_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// All three lists are mixed in unconditionally, so even an empty GPRConfig hashes to 1 XOR
        /// three empty-list hashes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          hash ^= primary_.GetHashCode();
          hash ^= backup_.GetHashCode();
          hash ^= featureBlacklist_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        /// <summary>
        /// An empty list writes nothing, so a GPRConfig with no entries and no unknown fields
        /// encodes to zero bytes. It still appears in the parent, under tag 82, when it is
        /// non-null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          primary_.WriteTo(ref output, _repeated_primary_codec);
          backup_.WriteTo(ref output, _repeated_backup_codec);
          featureBlacklist_.WriteTo(ref output, _repeated_featureBlacklist_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Sum of the three lists' sizes, each counting one tag byte plus the length prefix and
        /// UTF-8 bytes of every entry.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public int CalculateSize() {
          int size = 0;
          size += primary_.CalculateSize(_repeated_primary_codec);
          size += backup_.CalculateSize(_repeated_backup_codec);
          size += featureBlacklist_.CalculateSize(_repeated_featureBlacklist_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Appends each of the other message's lists to the matching local list without
        /// deduplication. For example, merging Primary ["x"] into ["x"] gives ["x","x"].
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void MergeFrom(GPRConfig other) {
          if (other == null) {
            return;
          }
          primary_.Add(other.primary_);
          backup_.Add(other.backup_);
          featureBlacklist_.Add(other.featureBlacklist_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Each of tags 10, 18 and 26 appends one string to its list. Entries for different lists
        /// may arrive interleaved, and each list keeps its own arrival order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                primary_.AddEntriesFrom(ref input, _repeated_primary_codec);
                break;
              }
              case 18: {
                backup_.AddEntriesFrom(ref input, _repeated_backup_codec);
                break;
              }
              case 26: {
                featureBlacklist_.AddEntriesFrom(ref input, _repeated_featureBlacklist_codec);
                break;
              }
            }
          }
        }

      }

      internal sealed partial class VpnSdkConfig : pb::IMessage<VpnSdkConfig>, pb::IBufferMessage {
        /// <summary>
        /// Static parser for VpnSdkConfig, whose only field is the NetworkAvailabilityTest
        /// sub-message AvailabilityConfig. It is entry 3 among ConfigResponse's nested descriptors.
        /// </summary>
        private static readonly pb::MessageParser<VpnSdkConfig> _parser = new pb::MessageParser<VpnSdkConfig>(() => new VpnSdkConfig());
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>Field number for the "availabilityConfig" field.</summary>
        public const int AvailabilityConfigFieldNumber = 1;
        /// <summary>
        /// Null when absent. Unlike the repeated lists, this single sub-message has explicit
        /// presence: an empty but non-null instance is still written.
        /// </summary>
        private global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Types.NetworkAvailabilityTest availabilityConfig_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static pb::MessageParser<VpnSdkConfig> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          // Entry 3 in ConfigResponse's nested types. The index must match this message's position
          // there.
          get { return global::Foundation.UnifiedApi.Rpc.ConfigResponse.Descriptor.NestedTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public VpnSdkConfig() {
          OnConstruction();
        }

        /// <summary>
        /// Deep-copies the sub-message when present, so the copy's URL lists are independent of the
        /// source's.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public VpnSdkConfig(VpnSdkConfig other) : this() {
          availabilityConfig_ = other.availabilityConfig_ != null ? other.availabilityConfig_.Clone() : null;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public VpnSdkConfig Clone() {
          return new VpnSdkConfig(this);
        }

        /// <summary>
        /// The setter accepts null, which removes the field from the encoding.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Types.NetworkAvailabilityTest AvailabilityConfig {
          get { return availabilityConfig_; }
          set {
            availabilityConfig_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override bool Equals(object other) {
          return Equals(other as VpnSdkConfig);
        }

        /// <summary>
        /// Uses object.Equals for the sub-message: both null counts as equal, and one null counts
        /// as unequal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public bool Equals(VpnSdkConfig other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(AvailabilityConfig, other.AvailabilityConfig)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Mixes in the sub-message hash only when it is present, plus any unknown fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          if (availabilityConfig_ != null) hash ^= AvailabilityConfig.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        /// <summary>
        /// Tag 10 is (1 &lt;&lt; 3) | 2. WriteMessage prefixes the sub-message with its
        /// CalculateSize result.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (availabilityConfig_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(AvailabilityConfig);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// For a present sub-message: one tag byte plus ComputeMessageSize, which includes the
        /// length prefix. For example, a sub-message of 20 bytes adds 1 + 1 + 20 = 22.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (availabilityConfig_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(AvailabilityConfig);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// A null argument is ignored. A present AvailabilityConfig is merged into this instance's
        /// own object, created if needed, so its URL lists are appended rather than replaced.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void MergeFrom(VpnSdkConfig other) {
          if (other == null) {
            return;
          }
          if (other.availabilityConfig_ != null) {
            if (availabilityConfig_ == null) {
              AvailabilityConfig = new global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Types.NetworkAvailabilityTest();
            }
            AvailabilityConfig.MergeFrom(other.AvailabilityConfig);
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Tag 10 reads into the existing AvailabilityConfig or a new one. A second occurrence
        /// therefore merges into the first, appending its URL lists.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                if (availabilityConfig_ == null) {
                  AvailabilityConfig = new global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Types.NetworkAvailabilityTest();
                }
                input.ReadMessage(AvailabilityConfig);
                break;
              }
            }
          }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the VpnSdkConfig message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static partial class Types {
          internal sealed partial class NetworkAvailabilityTest : pb::IMessage<NetworkAvailabilityTest>, pb::IBufferMessage {
            /// <summary>
            /// Static parser for NetworkAvailabilityTest, which holds two repeated string lists:
            /// CertificateUrl and CaptiveUrl.
            /// </summary>
            private static readonly pb::MessageParser<NetworkAvailabilityTest> _parser = new pb::MessageParser<NetworkAvailabilityTest>(() => new NetworkAvailabilityTest());
            /// <summary>
            /// Unrecognised fields of this innermost message, written back after the two lists.
            /// </summary>
            private pb::UnknownFieldSet _unknownFields;

            /// <summary>Field number for the "certificateUrl" field.</summary>
            public const int CertificateUrlFieldNumber = 1;
            /// <summary>
            /// Codec for field 1, with tag 10 = (1 &lt;&lt; 3) | 2. Each URL is a separate tagged
            /// string.
            /// </summary>
            private static readonly pb::FieldCodec<string> _repeated_certificateUrl_codec
                = pb::FieldCodec.ForString(10);
            private readonly pbc::RepeatedField<string> certificateUrl_ = new pbc::RepeatedField<string>();

            /// <summary>Field number for the "captiveUrl" field.</summary>
            public const int CaptiveUrlFieldNumber = 2;
            /// <summary>
            /// Codec for field 2, with tag 18 = (2 &lt;&lt; 3) | 2.
            /// </summary>
            private static readonly pb::FieldCodec<string> _repeated_captiveUrl_codec
                = pb::FieldCodec.ForString(18);
            private readonly pbc::RepeatedField<string> captiveUrl_ = new pbc::RepeatedField<string>();

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public static pb::MessageParser<NetworkAvailabilityTest> Parser { get { return _parser; } }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public static pbr::MessageDescriptor Descriptor {
              // The descriptor is found two levels down: entry 0 among VpnSdkConfig's nested
              // types, which in turn is entry 3 of ConfigResponse's.
              get { return global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Descriptor.NestedTypes[0]; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            pbr::MessageDescriptor pb::IMessage.Descriptor {
              get { return Descriptor; }
            }

            partial void OnConstruction();

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public NetworkAvailabilityTest() {
              OnConstruction();
            }

            /// <summary>
            /// Clones both lists so that changes to the copy do not affect the source.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public NetworkAvailabilityTest(NetworkAvailabilityTest other) : this() {
              certificateUrl_ = other.certificateUrl_.Clone();
              captiveUrl_ = other.captiveUrl_.Clone();
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public NetworkAvailabilityTest Clone() {
              return new NetworkAvailabilityTest(this);
            }

            /// <summary>
            /// Live list with no setter. Entries are written in the order they appear.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public pbc::RepeatedField<string> CertificateUrl {
              get { return certificateUrl_; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public pbc::RepeatedField<string> CaptiveUrl {
              get { return captiveUrl_; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public override bool Equals(object other) {
              return Equals(other as NetworkAvailabilityTest);
            }

            /// <summary>
            /// Both lists must match in order, element by element, and the unknown fields must
            /// match too.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public bool Equals(NetworkAvailabilityTest other) {
              if (ReferenceEquals(other, null)) {
                return false;
              }
              if (ReferenceEquals(other, this)) {
                return true;
              }
              if(!certificateUrl_.Equals(other.certificateUrl_)) return false;
              if(!captiveUrl_.Equals(other.captiveUrl_)) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// Both lists are always mixed in, even when empty, along with any unknown fields.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public override int GetHashCode() {
              int hash = 1;
              hash ^= certificateUrl_.GetHashCode();
              hash ^= captiveUrl_.GetHashCode();
              if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
              }
              return hash;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public override string ToString() {
              return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public void WriteTo(pb::CodedOutputStream output) {
              output.WriteRawMessage(this);
            }

            /// <summary>
            /// Writes every CertificateUrl entry under tag 10 and then every CaptiveUrl entry under
            /// tag 18. An instance with two empty lists writes nothing apart from unknown fields.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
              certificateUrl_.WriteTo(ref output, _repeated_certificateUrl_codec);
              captiveUrl_.WriteTo(ref output, _repeated_captiveUrl_codec);
              if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
              }
            }

            /// <summary>
            /// Counts one tag byte plus the length prefix and UTF-8 bytes per URL. For example, a
            /// single 20-character ASCII URL adds 1 + 1 + 20 = 22.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public int CalculateSize() {
              int size = 0;
              size += certificateUrl_.CalculateSize(_repeated_certificateUrl_codec);
              size += captiveUrl_.CalculateSize(_repeated_captiveUrl_codec);
              if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }

            /// <summary>
            /// A null argument is ignored. Both lists are appended without deduplication, so
            /// merging the same message twice doubles every URL.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public void MergeFrom(NetworkAvailabilityTest other) {
              if (other == null) {
                return;
              }
              certificateUrl_.Add(other.certificateUrl_);
              captiveUrl_.Add(other.captiveUrl_);
              _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public void MergeFrom(pb::CodedInputStream input) {
              input.ReadRawMessage(this);
            }

            /// <summary>
            /// Tags 10 and 18 each append one URL to their list. Other tags are kept in
            /// _unknownFields, and reading stops when ReadTag returns 0 at the end of this
            /// message's section.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
              uint tag;
              while ((tag = input.ReadTag()) != 0) {
              switch(tag) {
                  default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                  case 10: {
                    certificateUrl_.AddEntriesFrom(ref input, _repeated_certificateUrl_codec);
                    break;
                  }
                  case 18: {
                    captiveUrl_.AddEntriesFrom(ref input, _repeated_captiveUrl_codec);
                    break;
                  }
                }
              }
            }

          }

        }
        #endregion

      }

    }
    #endregion

  }

}

#endregion Designer generated code
