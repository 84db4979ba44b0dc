/*
 * Encodes connection authorization data in protobuf wire format by writing tagged fields straight
 * into a pooled memory stream, then returns the bytes or their base64 form. The constructor writes
 * the device hash, app version, platform and OS version fields. Each fluent setter appends one
 * field at the moment it is called, so fields appear in call order. A per-instance set of field
 * writers makes a second write of the same field throw. Connection reasons become numbers through
 * a base-code table plus a detail offset. ToBytes or Build can be called after any number of
 * setters, and Dispose releases both streams.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Extensions;
using Foundation.Common.IO;
using Foundation.Common.Runtime;
using Google.Protobuf;
using Google.Protobuf.Collections;
using NLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Foundation.Vpn.Identity
{
    /// <summary>
    /// Builds the authorization string.
    /// </summary>
    public sealed class AuthorizationStringBuilder : IAuthorizationStringBuilder, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each number passed to FieldWriters is a complete protobuf tag, that is (field number
        /// &lt;&lt; 3) | wire type, which WriteTag emits as is. For example, 10 is field 1 with
        /// wire type 2 (length-delimited, used for strings), and 16 is field 2 with wire type 0
        /// (varint).
        /// </summary>
        private static readonly FieldWriter<string>    DeviceHashField       = FieldWriters.ForString(10u);

        private static readonly FieldWriter<uint>      ServerIpField         = FieldWriters.ForUInt32(16u);

        private static readonly FieldWriter<uint>      ServerPortField       = FieldWriters.ForUInt32(24u);

        private static readonly FieldWriter<int>       PlatformField         = FieldWriters.ForInt32(32u);

        private static readonly FieldWriter<int>       ProtocolField         = FieldWriters.ForInt32(40u);

        private static readonly FieldWriter<uint>      AppVersionField       = FieldWriters.ForUInt32(48u);

        /// <summary>
        /// Tag 58 is field 7, length-delimited.
        /// </summary>
        private static readonly FieldWriter<string>    RequestedCountryField = FieldWriters.ForString(58u);

        /// <summary>
        /// Tag 82 is field 10, length-delimited; the fields need not be declared or written in
        /// numeric order.
        /// </summary>
        private static readonly FieldWriter<string>    ServerDomainField     = FieldWriters.ForString(82u);

        private static readonly FieldWriter<uint>      ChannelField          = FieldWriters.ForUInt32(72u);

        private static readonly FieldWriter<string>    OsVersionField        = FieldWriters.ForString(90u);

        private static readonly FieldWriter<int>       NetworkTypeField      = FieldWriters.ForInt32(96u);

        private static readonly FieldWriter<uint>      ReasonField           = FieldWriters.ForUInt32(104u);

        /// <summary>
        /// Tag 144 is field 18 as a varint, which is also how a bool is encoded.
        /// </summary>
        private static readonly FieldWriter<bool>      JwtAuthenticationField = FieldWriters.ForBool(144u);

        private static readonly FieldWriter<string>    NetworkNameField      = FieldWriters.ForString(154u);

        /// <summary>
        /// Tag 114 is field 14 with wire type 2, so RepeatedField.WriteTo writes the fixed64 values
        /// packed: the tag, a byte length, then the raw 8-byte values.
        /// </summary>
        private static readonly FieldCodec<ulong>      ConnectionAttemptIdCodec = FieldCodec.ForFixed64(114u);

        /// <summary>
        /// Tag 120 is field 15 as a varint.
        /// </summary>
        private static readonly FieldWriter<int>       AppNameField          = FieldWriters.ForInt32(120u);

        /// <summary>
        /// Base codes that GetReasonCode looks up after clearing a reason's Detail, so keys must
        /// match on everything except Detail. Codes are spaced by hundreds, which leaves room for
        /// the small detail offsets added from ReasonDetailOffsets.
        /// </summary>
        private static readonly Dictionary<Reason, int> ReasonCodes = new Dictionary<Reason, int>
        {
            [VpnConnectionReason.UI]                                         = 100,
            [new Reason("user", Foundation.Common.Reason.ReasonTrigger.Automatic)] = 200,
            [VpnConnectionReason.Tray]                                       = 300,
            [new Reason("auto", Foundation.Common.Reason.ReasonTrigger.Manual)]    = 399,
            [new Reason("auto", Foundation.Common.Reason.ReasonTrigger.Automatic)] = 400,
            [VpnConnectionReason.System]                                     = 500,
            [new Reason("system", Foundation.Common.Reason.ReasonTrigger.Automatic)] = 600,
            [VpnConnectionReason.ManualOther]                                = 700,
            [VpnConnectionReason.Reconnect]                                  = 800,
            [VpnConnectionReason.Error]                                      = 900,
            [VpnConnectionReason.Sleep]                                      = 1000,
            [VpnConnectionReason.Network]                                    = 1100,
            [new Reason("oauth-login", Foundation.Common.Reason.ReasonTrigger.Unknown)] = 1200,
            [VpnConnectionReason.AutomaticOther]                             = 1300,
            [new Reason("auto", Foundation.Common.Reason.ReasonTrigger.Unknown)]   = 1400,
        };

        /// <summary>
        /// Offsets added to a base reason code when Reason.Detail matches a key exactly
        /// (case-sensitive by default). "utun" and "cli" reuse offsets 1 and 2, so they produce the
        /// same code as "win" and "mac".
        /// </summary>
        private static readonly Dictionary<string, int> ReasonDetailOffsets = new Dictionary<string, int>()
        {
            ["tun"]  = 0,
            ["win"]  = 1,
            ["mac"]  = 2,
            ["lin"]  = 3,
            ["ios"]  = 4,
            ["and"]  = 5,
            ["utun"] = 1,
            ["cli"] =  2
        };

        private readonly MemoryStream _stream;

        private readonly CodedOutputStream _output;

        /// <summary>
        /// Holds the writer and codec instances already written by this builder. FieldWriter does
        /// not override Equals, so the set compares by reference, and each shared static instance
        /// stands for exactly one field.
        /// </summary>
        private readonly HashSet<object> _usedFields = new HashSet<object>();

        /// <summary>
        /// Validates its inputs, then writes the four fixed fields at once. Because those fields
        /// are registered here, no later call can write them again.
        /// </summary>
        public AuthorizationStringBuilder([NotNull] string deviceHash, [NotNull] Version version)
        {
            Check.NotNull(deviceHash,     nameof(deviceHash));
            Check.NotNull(version,        nameof(version));

            _stream   = MemoryStreamManager.GetStream();
            // leaveOpen keeps _stream alive when _output is disposed, so Dispose releases each one
            // explicitly.
            _output      = new CodedOutputStream(_stream, leaveOpen: true);

            WriteIdentity(deviceHash, version);
            WritePlatform();
        }

        private static string GetOsVersionName()
        {
            // Version.ToString(3) keeps major.minor.build and drops the revision.
            var osVersionString = Environment.OSVersion.Version.ToString(3);

            var nameString = $"{osVersionString}-{OsVersion.Architecture}";

            // The combined text is capped at 15 characters. A version such as "10.0.19045" takes
            // 10 of them plus the dash, which leaves 4 for the architecture.
            return nameString.Length <= 15 ? nameString : nameString.Substring(0, 15);
        }

        /// <summary>
        /// Turns a Reason into a numeric code. It returns 0 for the empty reason or an unregistered
        /// one, returns the base code when there is no detail or the detail is unknown, and
        /// otherwise returns base plus offset. For example, a reason equal to the "auto"/Automatic
        /// key once Detail is cleared gives 400, and with Detail "mac" it gives 402.
        /// </summary>
        private static int GetReasonCode([NotNull] Reason reason)
        {
            Check.NotNull(reason, nameof(reason));

            if (reason == Foundation.Common.Reason.Empty)
            {
                Logger.Warn("Reason is empty");
                return 0;
            }

            // The record with-expression copies the reason with Detail set to null, so record
            // value equality can match the base table key.
            if (!ReasonCodes.TryGetValue(reason with { Detail = null }, out var code))
            {
                Logger.Warn(CultureInfo.InvariantCulture, $"VPN connection reason '{reason}' is not registered");
                return 0;
            }

            if (string.IsNullOrWhiteSpace(reason.Detail))
            {
                return code;
            }

            if (!ReasonDetailOffsets.TryGetValue(reason.Detail, out var offset))
            {
                Logger.Warn(CultureInfo.InvariantCulture, $"Unknown VPN connection reason detail '{reason.Detail}'");
                return code;
            }

            return code + offset;
        }

        /// <summary>
        /// Writes the first canonical name that parses as an AppName enum member,
        /// case-insensitively. Enum.TryParse also accepts numeric strings. The field is registered
        /// before the loop, so a value is always written: the 666 fallback when nothing parses.
        /// </summary>
        public AuthorizationStringBuilder DeriveAppName([NotNull] IEnumerable<string> canonicalNames)
        {
            Check.NotNull(canonicalNames, nameof(canonicalNames));

            var field = Register(AppNameField);

            // Best effort to derive AppName from the canonical names. First successful mapping is used.
            var appName = (AuthorizationString.Types.AppName) 666;

            foreach (var name in canonicalNames)
            {
                if (Enum.TryParse(name, ignoreCase: true, out AuthorizationString.Types.AppName parsed))
                {
                    appName = parsed;
                    break;
                }
            }

            // The IsWarnEnabled check skips building the joined name lists when warnings are off.
            if (appName == (AuthorizationString.Types.AppName) 666 && Logger.IsWarnEnabled)
                Logger.Warn(CultureInfo.InvariantCulture, $"Could not derive AppName from '{canonicalNames.Format()}'. Known AppNames: {Enum.GetNames(typeof(AuthorizationString.Types.AppName)).Format()}");

            field.Write(_output, (int) appName);

            return this;
        }

        public AuthorizationStringBuilder RequestedCountry(string country)
        {
            Check.NotNull(country, nameof(country));

            // Since we only own full usable country codes, it does not make sense to accept different lengths; we
            // cover XX, XX-XX, XX-XXXX.
            if (country.Length != 2 && country.Length != 5 && country.Length != 7)
            {
                throw new ArgumentOutOfRangeException(nameof(country), $"Invalid value.");
            }

            Register(RequestedCountryField).Write(_output, country);

            return this;
        }

        /// <summary>
        /// Guid.ToByteArray yields 16 bytes. They are split into two 8-byte halves, each read as a
        /// ulong in machine byte order, and written as a packed repeated fixed64 field.
        /// </summary>
        public AuthorizationStringBuilder ConnectionAttemptId(Guid id)
        {
            var collection = new RepeatedField<ulong>();

            byte[] array = id.ToByteArray();

            collection.Add(BitConverter.ToUInt64(array.Take(8).ToArray(), 0));
            collection.Add(BitConverter.ToUInt64(array.Skip(8).Take(8).ToArray(), 0));
           
            collection.WriteTo(_output, Register(ConnectionAttemptIdCodec));

            return this;
        }

        /// <summary>
        /// Sets the network type field.
        /// </summary>
        public AuthorizationStringBuilder Network(NetworkType networkType)
        {
            var number = (int) networkType;

            Register(NetworkTypeField).Write(_output, number);

            return this;
        }

        /// <summary>
        /// Sets the network name field.
        /// </summary>
        public AuthorizationStringBuilder NetworkName(string networkName)
        {
            Check.NotNull(networkName, nameof(networkName));

            // The name is cut to at most 20 UTF-8 bytes before it is written.
            Register(NetworkNameField).Write(_output, TruncateUtf8(networkName, 20));

            return this;
        }

        /// <summary>
        /// Sets the VPN channel number.
        /// </summary>
        public AuthorizationStringBuilder Channel(int channel)
        {
            // The int is cast to uint in an unchecked context, so a negative channel such as -1 is
            // written as 4294967295.
            Register(ChannelField).Write(_output, (uint) channel);

            return this;
        }

        /// <summary>
        /// Indicates why a user agent initiated a connection change.
        /// </summary>
        public AuthorizationStringBuilder Reason(int reason)
        {
            // Same unchecked cast as Channel. Both Reason overloads share ReasonField, so only one
            // call in total is allowed per builder.
            Register(ReasonField).Write(_output, (uint) reason);

            return this;
        }

        /// <summary>
        /// Indicates why a user agent initiated a connection change.
        /// </summary>
        public AuthorizationStringBuilder Reason(Reason reason)
        {
            var code = GetReasonCode(reason);

            return Reason(code); 
        }

        /// <summary>
        /// Creates the encoded authorization string bytes.
        /// </summary>
        public byte[] ToBytes()
        {
            // Flush pushes any bytes buffered in CodedOutputStream into _stream. ToArray then
            // copies everything written so far, so this can be called more than once and setters
            // can still follow.
            _output.Flush();

            return _stream.ToArray();
        }

        public IAuthorizationStringBuilder Protocol(Identity.Protocol protocol)
        {
            // Conversion runs before Register, so an unsupported protocol throws without marking
            // the field as used.
            var number = Convert(protocol);

            Register(ProtocolField).Write(_output, (int) number);

            return this;

            static AuthorizationString.Types.Protocol Convert(Identity.Protocol protocol)
            {
                return protocol switch
                {
                    Identity.Protocol.Hydra     => AuthorizationString.Types.Protocol.Hydra,
                    Identity.Protocol.IPSec     => AuthorizationString.Types.Protocol.Ipsec,
                    Identity.Protocol.WireGuard => AuthorizationString.Types.Protocol.Wireguard,
                    _                           => throw new ArgumentException("Unknown VPN protocol " + protocol, "u3"),
                };
            }
        }

        /// <summary>
        /// Only IPv4 is accepted because ServerIP packs the address into a 32-bit value. This
        /// registers both the IP and port fields.
        /// </summary>
        public IAuthorizationStringBuilder ServerEndPoint(IPEndPoint endPoint)
        {
            Check.NotNull(endPoint, nameof(endPoint));

            if (endPoint.AddressFamily != AddressFamily.InterNetwork)
            {
                throw new ArgumentOutOfRangeException(nameof(endPoint), $"Not ipv4: {endPoint.AddressFamily}");
            }

            return ServerIP(endPoint.Address).ServerPort(endPoint.Port);
        }

        public IAuthorizationStringBuilder ServerDomain(string domain)
        {
            Register(ServerDomainField).Write(_output, domain);

            return this;
        }

        public IAuthorizationStringBuilder JwtAuthentication(bool useJwtAuthentication)
        {
            Register(JwtAuthenticationField).Write(_output, useJwtAuthentication);

            return this;
        }

        /// <summary>
        /// Creates a base64 encoded authorization string.
        /// </summary>
        public string Build() => Convert.ToBase64String(ToBytes());

        public void Dispose()
        {
            _output.Dispose();
            _stream.Dispose();
        }

        /// <summary>
        /// The app version is converted to a number and cast to uint for the varint field.
        /// </summary>
        private void WriteIdentity(string deviceHash, Version version)
        {
            Register(DeviceHashField).Write(_output, deviceHash);
            Register(AppVersionField).Write(_output, (uint) version.ToAppVersionInt32());
        }

        private void WritePlatform()
        {
            // The platform field is always written with the constant 2.
            Register(PlatformField).Write(_output, 2);

            Register(OsVersionField).Write(_output, GetOsVersionName());
        }

        internal AuthorizationStringBuilder ServerIP(IPAddress address)
        {
            Register(ServerIpField).Write(_output, BitConverter.ToUInt32(Enumerable.Reverse(address.GetAddressBytes()).ToArray(), 0));
       
            return this;
        }

        internal AuthorizationStringBuilder ServerPort(int port)
        {
            Register(ServerPortField).Write(_output, (uint) port);

            return this;
        }

        /// <summary>
        /// Marks a field as written by this builder, and throws when the same writer is used a
        /// second time. That is how each setter is limited to one call.
        /// </summary>
        private FieldWriter<T> Register<T>(FieldWriter<T> field)
        {
            if (!_usedFields.Add(field))
            {
                throw new InvalidOperationException(
                    "The tag has already been defined. Fields already defined must be set before FieldCodecs are created or are you using an existing tag?");
            }

            return field;
        }

        /// <summary>
        /// Same single-use check for codecs, sharing the same set as the field writers.
        /// </summary>
        private FieldCodec<T> Register<T>(FieldCodec<T> codec)
        {
            if (!_usedFields.Add(codec))
            {
                throw new InvalidOperationException(
                    "The tag has already been defined. Fields already defined must be set before FieldCodecs are created or are you using an existing tag?");
            }

            return codec;
        }

        /// <summary>
        /// Returns the string unchanged when it is null, empty or already within maxLength UTF-8
        /// bytes. Otherwise it encodes into a maxLength-byte buffer and decodes only the bytes
        /// actually produced.
        /// </summary>
        internal static string TruncateUtf8(string message, int maxLength)
        {
            if (string.IsNullOrEmpty(message) || Encoding.UTF8.GetByteCount(message) <= maxLength)
            {
                return message;
            }

            var encoder = Encoding.UTF8.GetEncoder();
            var outputBuffer = new byte[maxLength];
            var charBuffer = message.ToCharArray();

            // Encoder.Convert stops before a character whose bytes would not fit, so the output
            // never ends in a partial multi-byte sequence. For example, 19 ASCII characters
            // followed by "é" (2 bytes) with a limit of 20 keeps just the 19 ASCII characters.
            encoder.Convert(charBuffer, 0, charBuffer.Length, outputBuffer, 0, outputBuffer.Length, false, out _, out var count, out _);

            return Encoding.UTF8.GetString(outputBuffer, 0, count);
        }

        /// <summary>
        /// Factories that pair a tag with the CodedOutputStream method for the field's type.
        /// WriteString adds the length prefix and UTF-8 bytes, while the integer and bool writers
        /// emit varints.
        /// </summary>
        private static class FieldWriters
        {
            public static FieldWriter<string> ForString(uint tag)
            {
                return new FieldWriter<string>(tag, delegate(CodedOutputStream output, string value)
                {
                    output.WriteString(value);
                });
            }

            public static FieldWriter<uint> ForUInt32(uint tag)
            {
                return new FieldWriter<uint>(tag, delegate(CodedOutputStream output, uint value)
                {
                    output.WriteUInt32(value);
                });
            }

            public static FieldWriter<int> ForInt32(uint tag)
            {
                return new FieldWriter<int>(tag, delegate(CodedOutputStream output, int value)
                {
                    output.WriteInt32(value);
                });
            }

            public static FieldWriter<bool> ForBool(uint tag)
            {
                return new FieldWriter<bool>(tag, delegate(CodedOutputStream output, bool value)
                {
                    output.WriteBool(value);
                });
            }
        }

        /// <summary>
        /// Pairs a precomputed tag with a value writer. It is shared across all builders and holds
        /// no per-builder state.
        /// </summary>
        private sealed class FieldWriter<T>
        {
            private readonly uint _tag;

            private readonly Action<CodedOutputStream, T> _writer;

            public FieldWriter(uint tag, Action<CodedOutputStream, T> writer)
            {
                _tag  = tag;
                _writer = writer;
            }

            internal uint Tag
            {
                get { return _tag; }
            }

            internal Action<CodedOutputStream, T> Writer
            {
                get { return _writer; }
            }

            /// <summary>
            /// The tag must precede the value, because a protobuf reader uses it to identify the
            /// field and how its bytes are encoded.
            /// </summary>
            public void Write(CodedOutputStream output, T value)
            {
                output.WriteTag(Tag);
                Writer(output, value);
            }
        }
    }
}
