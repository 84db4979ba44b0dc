/*
 * Defines a message type that serializes a client's connection and identity request in the
 * Protocol Buffers binary format: device hash, server address and port, platform, protocol, client
 * version, country, tokens, network details, app and language, an optional nested user profile and
 * a JWT flag. Each type keeps its fields in private members, writes them with WriteTo after
 * CalculateSize has sized them, and rebuilds them with MergeFrom(CodedInputStream) through its
 * static Parser. MergeFrom(other) overlays one message on another, and Clone copies one. Tags the
 * reader does not know are kept in _unknownFields and written back out, so they survive a read and
 * a rewrite. UserProfile holds repeated tokens, signatures and Package entries, and each Package
 * holds an id and a validity value.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Foundation.Vpn.Identity {

  /// <summary>
  /// The message class holds nineteen numbered fields. Scalar and string fields treat their zero
  /// value as "not present". Repeated fields start empty and are never null. The nested profile is
  /// null until it is set or read.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.5.1")]
  internal sealed class AuthorizationString : pb::IMessage<AuthorizationString>
  {
    /// <summary>
    /// The factory makes an empty message; the library's MessageParser then fills it through
    /// MergeFrom. ParseFrom calls on Parser all start from this empty state.
    /// </summary>
    private static readonly pb::MessageParser<AuthorizationString> _parser = new pb::MessageParser<AuthorizationString>(() => new AuthorizationString());
    /// <summary>
    /// Starts as null and is only created when the reader meets a tag that no case handles. Equals,
    /// GetHashCode, CalculateSize and WriteTo each include it, so data with unknown tags
    /// round-trips byte for byte.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AuthorizationString> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Picks the first message type in the file's descriptor by index. If the message order in
      // the schema changes, this index must change with it or reflection will describe the wrong
      // type.
      get { return global::Foundation.Vpn.Identity.AuthorizationStringReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Every string field starts as "" rather than null. The size, write and hash code below call
    /// .Length on these fields without a null check, so this matters, and the setters keep it true
    /// afterwards.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AuthorizationString() {
      deviceHash_ = "";
      requestedCountry_ = "";
      serverDomain_ = "";
      platformInfo_ = "";
      userLang_ = "";
      networkName_ = "";
    }

    /// <summary>
    /// Strings are immutable and are shared. Enums and numbers are copied by value. The two
    /// repeated fields and the profile are cloned, so changing the copy's Token, Caid or Profile
    /// does not touch the source. A null profile stays null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AuthorizationString(AuthorizationString other) : this() {
      deviceHash_ = other.deviceHash_;
      serverIP_ = other.serverIP_;
      serverPort_ = other.serverPort_;
      platform_ = other.platform_;
      protocol_ = other.protocol_;
      clientVersion_ = other.clientVersion_;
      requestedCountry_ = other.requestedCountry_;
      token_ = other.token_.Clone();
      channel_ = other.channel_;
      serverDomain_ = other.serverDomain_;
      platformInfo_ = other.platformInfo_;
      network_ = other.network_;
      reason_ = other.reason_;
      caid_ = other.caid_.Clone();
      appName_ = other.appName_;
      userLang_ = other.userLang_;
      profile_ = other.profile_ != null ? other.profile_.Clone() : null;
      jwtAuthentication_ = other.jwtAuthentication_;
      networkName_ = other.networkName_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Same as calling the copy constructor; gives a copy that can be changed on its own.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AuthorizationString Clone() {
      return new AuthorizationString(this);
    }

    /// <summary>Field number for the "device_hash" field.</summary>
    public const int DeviceHashFieldNumber = 1;
    /// <summary>
    /// Holds field 1. The setter rejects null through ProtoPreconditions.CheckNotNull, which throws
    /// ArgumentNullException, so assign "" to clear the field. The same rule holds for every string
    /// property in this class.
    /// </summary>
    private string deviceHash_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DeviceHash {
      get { return deviceHash_; }
      set {
        deviceHash_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "server_ip" field.</summary>
    public const int ServerIPFieldNumber = 2;
    /// <summary>
    /// A plain uint with no range check. A value of 0 is treated as absent, so it is not written
    /// and does not overwrite anything in MergeFrom(other).
    /// </summary>
    private uint serverIP_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ServerIP {
      get { return serverIP_; }
      set {
        serverIP_ = value;
      }
    }

    /// <summary>Field number for the "server_port" field.</summary>
    public const int ServerPortFieldNumber = 3;
    private uint serverPort_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ServerPort {
      get { return serverPort_; }
      set {
        serverPort_ = value;
      }
    }

    /// <summary>Field number for the "platform" field.</summary>
    public const int PlatformFieldNumber = 4;
    /// <summary>
    /// Starts at the enum member numbered 0, which is also the value the reader assumes when field
    /// 4 is missing from the input.
    /// </summary>
    private global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform platform_ = global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform.Android;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform Platform {
      get { return platform_; }
      set {
        platform_ = value;
      }
    }

    /// <summary>Field number for the "protocol" field.</summary>
    public const int ProtocolFieldNumber = 5;
    private global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol protocol_ = global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol.OvpnUdp;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol Protocol {
      get { return protocol_; }
      set {
        protocol_ = value;
      }
    }

    /// <summary>Field number for the "client_version" field.</summary>
    public const int ClientVersionFieldNumber = 6;
    /// <summary>
    /// Sent as a varint, so small version numbers take one byte after the tag (values up to 127),
    /// and the largest uint takes five.
    /// </summary>
    private uint clientVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ClientVersion {
      get { return clientVersion_; }
      set {
        clientVersion_ = value;
      }
    }

    /// <summary>Field number for the "requested_country" field.</summary>
    public const int RequestedCountryFieldNumber = 7;
    private string requestedCountry_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string RequestedCountry {
      get { return requestedCountry_; }
      set {
        requestedCountry_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "token" field.</summary>
    public const int TokenFieldNumber = 8;
    /// <summary>
    /// Tag 66 is field 8 with wire type 2, so the tokens are written packed: one tag, one length,
    /// then 8 fixed bytes per value. For three tokens that is 1 + 1 + 24 = 26 bytes.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_token_codec
        = pb::FieldCodec.ForFixed64(66);
    /// <summary>
    /// Readonly and has no setter, so callers change the contents through Add or Clear rather than
    /// replacing the list. The same holds for Caid.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> token_ = new pbc::RepeatedField<ulong>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<ulong> Token {
      get { return token_; }
    }

    /// <summary>Field number for the "channel" field.</summary>
    public const int ChannelFieldNumber = 9;
    private uint channel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Channel {
      get { return channel_; }
      set {
        channel_ = value;
      }
    }

    /// <summary>Field number for the "server_domain" field.</summary>
    public const int ServerDomainFieldNumber = 10;
    private string serverDomain_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ServerDomain {
      get { return serverDomain_; }
      set {
        serverDomain_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "platform_info" field.</summary>
    public const int PlatformInfoFieldNumber = 11;
    private string platformInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string PlatformInfo {
      get { return platformInfo_; }
      set {
        platformInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "network" field.</summary>
    public const int NetworkFieldNumber = 12;
    /// <summary>
    /// Defaults to the member numbered 0. Like every enum field here, that value is never written.
    /// </summary>
    private global::Foundation.Vpn.Identity.AuthorizationString.Types.Network network_ = global::Foundation.Vpn.Identity.AuthorizationString.Types.Network.Wifi;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Foundation.Vpn.Identity.AuthorizationString.Types.Network Network {
      get { return network_; }
      set {
        network_ = value;
      }
    }

    /// <summary>Field number for the "reason" field.</summary>
    public const int ReasonFieldNumber = 13;
    private uint reason_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Reason {
      get { return reason_; }
      set {
        reason_ = value;
      }
    }

    /// <summary>Field number for the "caid" field.</summary>
    public const int CaidFieldNumber = 14;
    /// <summary>
    /// Tag 114 is field 14 (14 &lt;&lt; 3 = 112) with wire type 2, so Caid uses the same packed
    /// fixed64 layout as Token.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_caid_codec
        = pb::FieldCodec.ForFixed64(114);
    private readonly pbc::RepeatedField<ulong> caid_ = new pbc::RepeatedField<ulong>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<ulong> Caid {
      get { return caid_; }
    }

    /// <summary>Field number for the "appName" field.</summary>
    public const int AppNameFieldNumber = 15;
    /// <summary>
    /// Defaults to the zero member of AppName. Setting the field to that member is the same as
    /// leaving it unset once the message is serialized.
    /// </summary>
    private global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName appName_ = global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName.Calnoren;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName AppName {
      get { return appName_; }
      set {
        appName_ = value;
      }
    }

    /// <summary>Field number for the "user_lang" field.</summary>
    public const int UserLangFieldNumber = 16;
    private string userLang_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string UserLang {
      get { return userLang_; }
      set {
        userLang_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "profile" field.</summary>
    public const int ProfileFieldNumber = 17;
    /// <summary>
    /// The only field that can be null. Here null means absent: WriteTo skips it and Equals treats
    /// two null profiles as equal. Reading field 17 or merging a non-null profile creates one on
    /// demand.
    /// </summary>
    private global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile profile_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile Profile {
      get { return profile_; }
      set {
        profile_ = value;
      }
    }

    /// <summary>Field number for the "jwt_authentication" field.</summary>
    public const int JwtAuthenticationFieldNumber = 18;
    /// <summary>
    /// Written only when true. A false value is never sent, so the reader sees false either way.
    /// </summary>
    private bool jwtAuthentication_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool JwtAuthentication {
      get { return jwtAuthentication_; }
      set {
        jwtAuthentication_ = value;
      }
    }

    /// <summary>Field number for the "NetworkName" field.</summary>
    public const int NetworkNameFieldNumber = 19;
    /// <summary>
    /// Field 19 uses a two-byte tag because its number is above 15. See CalculateSize for the extra
    /// byte.
    /// </summary>
    private string networkName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string NetworkName {
      get { return networkName_; }
      set {
        networkName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The "as" cast turns a non-message argument into null, so the typed overload returns false
      // for it.
      return Equals(other as AuthorizationString);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AuthorizationString other) {
      // A null argument is never equal. The same instance is always equal, so the field checks
      // below are skipped for it.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String fields compare with ordinal value equality through the string operator. "" and a
      // set-but-empty value are the same thing here.
      if (DeviceHash != other.DeviceHash) return false;
      if (ServerIP != other.ServerIP) return false;
      if (ServerPort != other.ServerPort) return false;
      if (Platform != other.Platform) return false;
      if (Protocol != other.Protocol) return false;
      if (ClientVersion != other.ClientVersion) return false;
      if (RequestedCountry != other.RequestedCountry) return false;
      // RepeatedField equality compares the count and each element in order, so [1,2] and [2,1]
      // differ.
      if(!token_.Equals(other.token_)) return false;
      if (Channel != other.Channel) return false;
      if (ServerDomain != other.ServerDomain) return false;
      if (PlatformInfo != other.PlatformInfo) return false;
      if (Network != other.Network) return false;
      if (Reason != other.Reason) return false;
      if(!caid_.Equals(other.caid_)) return false;
      if (AppName != other.AppName) return false;
      if (UserLang != other.UserLang) return false;
      // The static object.Equals handles a null profile on either side and otherwise calls
      // UserProfile.Equals, which compares its contents.
      if (!object.Equals(Profile, other.Profile)) return false;
      if (JwtAuthentication != other.JwtAuthentication) return false;
      if (NetworkName != other.NetworkName) return false;
      // Unknown fields take part too, so two messages with the same known fields but different
      // unrecognised data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that is not at its default. A default field
      // adds nothing, which matches how Equals and WriteTo treat defaults.
      int hash = 1;
      if (DeviceHash.Length != 0) hash ^= DeviceHash.GetHashCode();
      if (ServerIP != 0) hash ^= ServerIP.GetHashCode();
      if (ServerPort != 0) hash ^= ServerPort.GetHashCode();
      if (Platform != global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform.Android) hash ^= Platform.GetHashCode();
      if (Protocol != global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol.OvpnUdp) hash ^= Protocol.GetHashCode();
      if (ClientVersion != 0) hash ^= ClientVersion.GetHashCode();
      if (RequestedCountry.Length != 0) hash ^= RequestedCountry.GetHashCode();
      // Repeated fields are always mixed in. An empty list still has a hash, but an empty list is
      // the same in every message, so equal messages still hash the same.
      hash ^= token_.GetHashCode();
      if (Channel != 0) hash ^= Channel.GetHashCode();
      if (ServerDomain.Length != 0) hash ^= ServerDomain.GetHashCode();
      if (PlatformInfo.Length != 0) hash ^= PlatformInfo.GetHashCode();
      if (Network != global::Foundation.Vpn.Identity.AuthorizationString.Types.Network.Wifi) hash ^= Network.GetHashCode();
      if (Reason != 0) hash ^= Reason.GetHashCode();
      hash ^= caid_.GetHashCode();
      if (AppName != global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName.Calnoren) hash ^= AppName.GetHashCode();
      if (UserLang.Length != 0) hash ^= UserLang.GetHashCode();
      // Checks the backing field rather than the property. Both give the same reference, but the
      // check keeps GetHashCode from touching a null profile.
      if (profile_ != null) hash ^= Profile.GetHashCode();
      if (JwtAuthentication != false) hash ^= JwtAuthentication.GetHashCode();
      if (NetworkName.Length != 0) hash ^= NetworkName.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON text through JsonFormatter.ToDiagnosticString. It is meant for
      // logs and debugging, not as a wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Proto3 default handling applies here. A field equal to its default ("" / 0 / first enum
      // member / false) is left off the wire, so a reader cannot tell "unset" from "set to
      // default". Setting Platform to Android, Protocol to OvpnUdp, Network to Wifi or AppName to
      // Calnoren produces no bytes for that field.
      if (DeviceHash.Length != 0) {
        // Tag 10 is (field 1 << 3) | wire type 2 for length-delimited data. WriteString then
        // writes the UTF-8 byte length as a varint, followed by the bytes.
        output.WriteRawTag(10);
        output.WriteString(DeviceHash);
      }
      if (ServerIP != 0) {
        // Tag 16 is field 2 with wire type 0 (varint). Tags 24, 32, 40 and 48 follow the same
        // pattern for fields 3 to 6.
        output.WriteRawTag(16);
        output.WriteUInt32(ServerIP);
      }
      if (ServerPort != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(ServerPort);
      }
      if (Platform != global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform.Android) {
        output.WriteRawTag(32);
        output.WriteEnum((int) Platform);
      }
      if (Protocol != global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol.OvpnUdp) {
        output.WriteRawTag(40);
        output.WriteEnum((int) Protocol);
      }
      if (ClientVersion != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(ClientVersion);
      }
      if (RequestedCountry.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(RequestedCountry);
      }
      // Writes nothing when the list is empty. Otherwise it writes the packed block described at
      // the codec. Fields are emitted in field-number order.
      token_.WriteTo(output, _repeated_token_codec);
      if (Channel != 0) {
        output.WriteRawTag(72);
        output.WriteUInt32(Channel);
      }
      if (ServerDomain.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(ServerDomain);
      }
      if (PlatformInfo.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(PlatformInfo);
      }
      if (Network != global::Foundation.Vpn.Identity.AuthorizationString.Types.Network.Wifi) {
        output.WriteRawTag(96);
        output.WriteEnum((int) Network);
      }
      if (Reason != 0) {
        output.WriteRawTag(104);
        output.WriteUInt32(Reason);
      }
      caid_.WriteTo(output, _repeated_caid_codec);
      if (AppName != global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName.Calnoren) {
        output.WriteRawTag(120);
        output.WriteEnum((int) AppName);
      }
      if (UserLang.Length != 0) {
        // Field 16 gives tag 16 << 3 | 2 = 130. As a varint that is two bytes, 130 and 1: the low
        // seven bits (2) with the continuation bit set, then 1 × 128. So it is passed here as raw
        // bytes.
        output.WriteRawTag(130, 1);
        output.WriteString(UserLang);
      }
      if (profile_ != null) {
        output.WriteRawTag(138, 1);
        // WriteMessage writes the profile's length first, then its body. The length comes from the
        // profile's own CalculateSize.
        output.WriteMessage(Profile);
      }
      if (JwtAuthentication != false) {
        output.WriteRawTag(144, 1);
        // The bool goes out as a single varint byte of value 1, since only true reaches this line.
        output.WriteBool(JwtAuthentication);
      }
      if (NetworkName.Length != 0) {
        output.WriteRawTag(154, 1);
        output.WriteString(NetworkName);
      }
      // Unknown data is appended last and keeps its original tags and bytes, so it reads back as
      // the same unknown fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must add up to exactly the bytes WriteTo emits for the same state. Any field added to one
      // method has to be added to the other, or a length-prefixed parent will be mis-sized.
      int size = 0;
      if (DeviceHash.Length != 0) {
        // The 1 is the one-byte tag, which holds for fields 1 to 15. ComputeStringSize already
        // includes the length prefix. For example, "abc" gives 1 + 1 + 3 = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DeviceHash);
      }
      if (ServerIP != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ServerIP);
      }
      if (ServerPort != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ServerPort);
      }
      if (Platform != global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform.Android) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Platform);
      }
      if (Protocol != global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol.OvpnUdp) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Protocol);
      }
      if (ClientVersion != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ClientVersion);
      }
      if (RequestedCountry.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(RequestedCountry);
      }
      // Returns 0 for an empty list. For n tokens it returns the tag, the varint length of 8n, and
      // 8n payload bytes.
      size += token_.CalculateSize(_repeated_token_codec);
      if (Channel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Channel);
      }
      if (ServerDomain.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ServerDomain);
      }
      if (PlatformInfo.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlatformInfo);
      }
      if (Network != global::Foundation.Vpn.Identity.AuthorizationString.Types.Network.Wifi) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Network);
      }
      if (Reason != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Reason);
      }
      size += caid_.CalculateSize(_repeated_caid_codec);
      if (AppName != global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName.Calnoren) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AppName);
      }
      if (UserLang.Length != 0) {
        // The 2 covers the two-byte tag for field numbers 16 and above, as shown in WriteTo. The
        // same applies to fields 17, 18 and 19 below.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(UserLang);
      }
      if (profile_ != null) {
        // ComputeMessageSize includes the profile's length prefix plus its body size, matching
        // what WriteMessage emits.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Profile);
      }
      if (JwtAuthentication != false) {
        // Two tag bytes plus one byte for the true value.
        size += 2 + 1;
      }
      if (NetworkName.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(NetworkName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AuthorizationString other) {
      // A null source leaves this message unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // A scalar or string from the source overwrites this one only when the source's value is not
      // its default. So merging cannot reset a field to "", 0, false or the zero enum member.
      if (other.DeviceHash.Length != 0) {
        DeviceHash = other.DeviceHash;
      }
      if (other.ServerIP != 0) {
        ServerIP = other.ServerIP;
      }
      if (other.ServerPort != 0) {
        ServerPort = other.ServerPort;
      }
      if (other.Platform != global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform.Android) {
        Platform = other.Platform;
      }
      if (other.Protocol != global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol.OvpnUdp) {
        Protocol = other.Protocol;
      }
      if (other.ClientVersion != 0) {
        ClientVersion = other.ClientVersion;
      }
      if (other.RequestedCountry.Length != 0) {
        RequestedCountry = other.RequestedCountry;
      }
      // Repeated fields append, not replace. If this Token is [1,2] and other's is [3], the result
      // is [1,2,3], and duplicates are kept.
      token_.Add(other.token_);
      if (other.Channel != 0) {
        Channel = other.Channel;
      }
      if (other.ServerDomain.Length != 0) {
        ServerDomain = other.ServerDomain;
      }
      if (other.PlatformInfo.Length != 0) {
        PlatformInfo = other.PlatformInfo;
      }
      if (other.Network != global::Foundation.Vpn.Identity.AuthorizationString.Types.Network.Wifi) {
        Network = other.Network;
      }
      if (other.Reason != 0) {
        Reason = other.Reason;
      }
      caid_.Add(other.caid_);
      if (other.AppName != global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName.Calnoren) {
        AppName = other.AppName;
      }
      if (other.UserLang.Length != 0) {
        UserLang = other.UserLang;
      }
      // The profile is merged field by field rather than copied by reference. When this side has
      // none, an empty one is created first, so later changes to other.Profile do not show up
      // here.
      if (other.profile_ != null) {
        if (profile_ == null) {
          Profile = new global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile();
        }
        Profile.MergeFrom(other.Profile);
      }
      if (other.JwtAuthentication != false) {
        JwtAuthentication = other.JwtAuthentication;
      }
      if (other.NetworkName.Length != 0) {
        NetworkName = other.NetworkName;
      }
      // Joins the two unknown-field sets into this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. A message embedded through
      // ReadMessage is limited to its length prefix, so the same 0 marks its end.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed, including a known field sent with an unexpected wire type, is
            // stored whole in _unknownFields rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            DeviceHash = input.ReadString();
            break;
          }
          case 16: {
            ServerIP = input.ReadUInt32();
            break;
          }
          case 24: {
            ServerPort = input.ReadUInt32();
            break;
          }
          case 32: {
            // The int is cast without checking. A number with no named member is kept as that
            // number and written back unchanged by WriteTo.
            Platform = (global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform) input.ReadEnum();
            break;
          }
          case 40: {
            Protocol = (global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol) input.ReadEnum();
            break;
          }
          case 48: {
            ClientVersion = input.ReadUInt32();
            break;
          }
          case 58: {
            RequestedCountry = input.ReadString();
            break;
          }
          // Accepts both layouts for field 8: 66 is the packed block and 65 is a single fixed64
          // value with wire type 1. AddEntriesFrom reads either one into the same list.
          case 66:
          case 65: {
            token_.AddEntriesFrom(input, _repeated_token_codec);
            break;
          }
          case 72: {
            Channel = input.ReadUInt32();
            break;
          }
          case 82: {
            ServerDomain = input.ReadString();
            break;
          }
          case 90: {
            PlatformInfo = input.ReadString();
            break;
          }
          case 96: {
            Network = (global::Foundation.Vpn.Identity.AuthorizationString.Types.Network) input.ReadEnum();
            break;
          }
          case 104: {
            Reason = input.ReadUInt32();
            break;
          }
          // Same as the token case: 114 for packed and 113 for a single fixed64 entry of field 14.
          case 114:
          case 113: {
            caid_.AddEntriesFrom(input, _repeated_caid_codec);
            break;
          }
          case 120: {
            AppName = (global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName) input.ReadEnum();
            break;
          }
          // ReadTag has already decoded the two wire bytes 130, 1 into the value 130, so a single
          // case matches field 16. The cases for 138, 144 and 154 work the same way.
          case 130: {
            UserLang = input.ReadString();
            break;
          }
          case 138: {
            // An existing profile is kept, and the new bytes merge into it. So a field 17 that
            // appears twice in the input is combined rather than replaced.
            if (profile_ == null) {
              Profile = new global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile();
            }
            input.ReadMessage(Profile);
            break;
          }
          case 144: {
            JwtAuthentication = input.ReadBool();
            break;
          }
          case 154: {
            NetworkName = input.ReadString();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the AuthorizationString message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// Zero is the default: it is never written, and it is assumed when field 4 is missing.
      /// </summary>
      internal enum Platform {
        [pbr::OriginalName("ANDROID")] Android = 0,
        [pbr::OriginalName("IPHONE")] Iphone = 1,
        [pbr::OriginalName("WINDOWS")] Windows = 2,
        [pbr::OriginalName("MAC")] Mac = 3,
        [pbr::OriginalName("OPENWRT")] Openwrt = 4,
        [pbr::OriginalName("ROUTER")] Router = 5,
        [pbr::OriginalName("ANDROIDTV")] Androidtv = 6,
        [pbr::OriginalName("LINUX")] Linux = 7,
        [pbr::OriginalName("BROWSER_CHROME")] BrowserChrome = 8,
        [pbr::OriginalName("BROWSER_FIREFOX")] BrowserFirefox = 9,
        [pbr::OriginalName("BROWSER_EDGE")] BrowserEdge = 10,
      }

      /// <summary>
      /// OvpnUdp at 0 is the default protocol for fields that are unset or not sent.
      /// </summary>
      internal enum Protocol {
        [pbr::OriginalName("OVPN_UDP")] OvpnUdp = 0,
        [pbr::OriginalName("OVPN_TCP")] OvpnTcp = 1,
        [pbr::OriginalName("PROXY")] Proxy = 2,
        [pbr::OriginalName("IPSEC")] Ipsec = 3,
        [pbr::OriginalName("HYDRA")] Hydra = 4,
        [pbr::OriginalName("BIXI")] Bixi = 5,
        [pbr::OriginalName("WEB_PROXY")] WebProxy = 6,
        [pbr::OriginalName("WIREGUARD")] Wireguard = 7,
      }

      /// <summary>
      /// Wifi at 0 is the default. Lan and Cellular are the only values that are put on the wire.
      /// </summary>
      internal enum Network {
        [pbr::OriginalName("WIFI")] Wifi = 0,
        [pbr::OriginalName("LAN")] Lan = 1,
        [pbr::OriginalName("CELLULAR")] Cellular = 2,
      }

      /// <summary>
      /// The member at 0 is the default and is never serialized. Values 1 to 8 are written as
      /// varints.
      /// </summary>
      internal enum AppName {
        [pbr::OriginalName("CALNOREN")] Calnoren = 0,
        [pbr::OriginalName("JALVOLIO")] Jalvolio = 1,
        [pbr::OriginalName("HEXA")] Hexa = 2,
        [pbr::OriginalName("VELBELOR")] Velbelor = 3,
        [pbr::OriginalName("LANTAZA")] Lantaza = 4,
        [pbr::OriginalName("SELNEZO")] Selnezo = 5,
        [pbr::OriginalName("SYMETO")] Symeto = 6,
        [pbr::OriginalName("SELREDOR")] Selredor = 7,
        [pbr::OriginalName("BELRITOR")] Belritor = 8,
      }

      /// <summary>
      /// The nested profile message holds only repeated fields, so an empty profile writes zero
      /// bytes. It is still present in the parent, though, because the parent writes field 17's tag
      /// and a zero length.
      /// </summary>
      internal sealed class UserProfile : pb::IMessage<UserProfile>
      {
        private static readonly pb::MessageParser<UserProfile> _parser = new pb::MessageParser<UserProfile>(() => new UserProfile());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<UserProfile> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // Uses the parent descriptor's first nested type. This depends on UserProfile being
          // declared first inside the message in the schema.
          get { return global::Foundation.Vpn.Identity.AuthorizationString.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public UserProfile() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public UserProfile(UserProfile other) : this() {
          // All three lists are cloned, so the copy and the source can change their lists without
          // affecting each other.
          token_ = other.token_.Clone();
          packages_ = other.packages_.Clone();
          signature_ = other.signature_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public UserProfile Clone() {
          return new UserProfile(this);
        }

        /// <summary>Field number for the "token" field.</summary>
        public const int TokenFieldNumber = 1;
        /// <summary>
        /// Tag 10 is field 1 with wire type 2, so tokens here are packed fixed64 values, eight
        /// bytes each.
        /// </summary>
        private static readonly pb::FieldCodec<ulong> _repeated_token_codec
            = pb::FieldCodec.ForFixed64(10);
        private readonly pbc::RepeatedField<ulong> token_ = new pbc::RepeatedField<ulong>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public pbc::RepeatedField<ulong> Token {
          get { return token_; }
        }

        /// <summary>Field number for the "packages" field.</summary>
        public const int PackagesFieldNumber = 2;
        /// <summary>
        /// Tag 18 is field 2 with wire type 2. Each Package is written as its own tag plus length
        /// and body. Unlike the numeric lists, these entries are never packed together.
        /// </summary>
        private static readonly pb::FieldCodec<global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Types.Package> _repeated_packages_codec
            = pb::FieldCodec.ForMessage(18, global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Types.Package.Parser);
        private readonly pbc::RepeatedField<global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Types.Package> packages_ = new pbc::RepeatedField<global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Types.Package>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public pbc::RepeatedField<global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Types.Package> Packages {
          get { return packages_; }
        }

        /// <summary>Field number for the "signature" field.</summary>
        public const int SignatureFieldNumber = 3;
        /// <summary>
        /// Tag 26 is field 3, packed fixed64, with the same layout as Token.
        /// </summary>
        private static readonly pb::FieldCodec<ulong> _repeated_signature_codec
            = pb::FieldCodec.ForFixed64(26);
        private readonly pbc::RepeatedField<ulong> signature_ = new pbc::RepeatedField<ulong>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public pbc::RepeatedField<ulong> Signature {
          get { return signature_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          return Equals(other as UserProfile);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(UserProfile other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Each list is compared by count and by element in order. Packages are compared with
          // Package.Equals.
          if(!token_.Equals(other.token_)) return false;
          if(!packages_.Equals(other.packages_)) return false;
          if(!signature_.Equals(other.signature_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          int hash = 1;
          // There is no default check, because these are lists and an empty list hashes the same
          // in every instance.
          hash ^= token_.GetHashCode();
          hash ^= packages_.GetHashCode();
          hash ^= signature_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(pb::CodedOutputStream output) {
          // The fields go out in number order: tokens, packages, signatures, then any unknown
          // data. Empty lists write nothing.
          token_.WriteTo(output, _repeated_token_codec);
          packages_.WriteTo(output, _repeated_packages_codec);
          signature_.WriteTo(output, _repeated_signature_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          int size = 0;
          size += token_.CalculateSize(_repeated_token_codec);
          size += packages_.CalculateSize(_repeated_packages_codec);
          size += signature_.CalculateSize(_repeated_signature_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(UserProfile other) {
          if (other == null) {
            return;
          }
          token_.Add(other.token_);
          packages_.Add(other.packages_);
          signature_.Add(other.signature_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              // As in the parent, 10 is the packed form and 9 is the single fixed64 form of field
              // 1. Both add to the same list.
              case 10:
              case 9: {
                token_.AddEntriesFrom(input, _repeated_token_codec);
                break;
              }
              case 18: {
                // Each tag-18 entry is parsed as one Package through its Parser and appended to
                // the list.
                packages_.AddEntriesFrom(input, _repeated_packages_codec);
                break;
              }
              // 26 is the packed form and 25 the single fixed64 form of the signature field.
              case 26:
              case 25: {
                signature_.AddEntriesFrom(input, _repeated_signature_codec);
                break;
              }
            }
          }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the UserProfile message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static class Types {
          /// <summary>
          /// A two-field message of a uint id and a signed 64-bit value. It appears only as an
          /// entry in UserProfile.Packages.
          /// </summary>
          internal sealed class Package : pb::IMessage<Package>
          {
            private static readonly pb::MessageParser<Package> _parser = new pb::MessageParser<Package>(() => new Package());
            private pb::UnknownFieldSet _unknownFields;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public static pb::MessageParser<Package> Parser { get { return _parser; } }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public static pbr::MessageDescriptor Descriptor {
              // The first nested type of UserProfile's descriptor. This must stay in step with the
              // order of declarations in the schema.
              get { return global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Descriptor.NestedTypes[0]; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            pbr::MessageDescriptor pb::IMessage.Descriptor {
              get { return Descriptor; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public Package() {
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public Package(Package other) : this() {
              // Both fields are value types, so a plain assignment is a full copy.
              packageID_ = other.packageID_;
              validTo_ = other.validTo_;
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public Package Clone() {
              return new Package(this);
            }

            /// <summary>Field number for the "packageID" field.</summary>
            public const int PackageIDFieldNumber = 1;
            private uint packageID_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public uint PackageID {
              get { return packageID_; }
              set {
                packageID_ = value;
              }
            }

            /// <summary>Field number for the "valid_to" field.</summary>
            public const int ValidToFieldNumber = 2;
            /// <summary>
            /// A signed long with no range check. Zero counts as unset, and negative values are
            /// allowed.
            /// </summary>
            private long validTo_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public long ValidTo {
              get { return validTo_; }
              set {
                validTo_ = value;
              }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override bool Equals(object other) {
              return Equals(other as Package);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public bool Equals(Package other) {
              if (ReferenceEquals(other, null)) {
                return false;
              }
              if (ReferenceEquals(other, this)) {
                return true;
              }
              if (PackageID != other.PackageID) return false;
              if (ValidTo != other.ValidTo) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override int GetHashCode() {
              int hash = 1;
              if (PackageID != 0) hash ^= PackageID.GetHashCode();
              // This uses the 0L literal because the field is a long. A zero value adds nothing to
              // the hash.
              if (ValidTo != 0L) hash ^= ValidTo.GetHashCode();
              if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
              }
              return hash;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override string ToString() {
              return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public void WriteTo(pb::CodedOutputStream output) {
              if (PackageID != 0) {
                // Tag 8 is field 1 with wire type 0 (varint).
                output.WriteRawTag(8);
                output.WriteUInt32(PackageID);
              }
              if (ValidTo != 0L) {
                output.WriteRawTag(16);
                // WriteInt64 writes a plain varint, not a zigzag varint. Any negative ValidTo
                // takes the full ten bytes.
                output.WriteInt64(ValidTo);
              }
              if (_unknownFields != null) {
                _unknownFields.WriteTo(output);
              }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public int CalculateSize() {
              int size = 0;
              if (PackageID != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PackageID);
              }
              if (ValidTo != 0L) {
                // ComputeInt64Size follows the same encoding: 1 to 10 bytes for non-negative
                // values, and always 10 for negative ones.
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(ValidTo);
              }
              if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public void MergeFrom(Package other) {
              if (other == null) {
                return;
              }
              // A zero in the source leaves the existing value alone. The same holds for ValidTo
              // below.
              if (other.PackageID != 0) {
                PackageID = other.PackageID;
              }
              if (other.ValidTo != 0L) {
                ValidTo = other.ValidTo;
              }
              _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public void MergeFrom(pb::CodedInputStream input) {
              uint tag;
              while ((tag = input.ReadTag()) != 0) {
              switch(tag) {
                  default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                    break;
                  // A repeated tag 8 overwrites the earlier value, so the last one read wins.
                  case 8: {
                    PackageID = input.ReadUInt32();
                    break;
                  }
                  case 16: {
                    ValidTo = input.ReadInt64();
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

#endregion
