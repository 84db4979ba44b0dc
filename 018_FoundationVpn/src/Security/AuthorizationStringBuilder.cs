/*
 * Hand-serializes a client authorization record as protocol buffer wire data. The constructor
 * writes the device and platform fields straight into a CodedOutputStream backed by a
 * MemoryStream. Fluent setters then append the per-connection fields, and ToBytes fills in server
 * address and port defaults before flushing and returning the bytes. Each field is a static writer
 * holding its precomputed wire tag, and a per-instance set claims each writer or codec as it is
 * used, so no field is written twice. Fields land in call order, and the instance owns both
 * streams and must be disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Foundation.Common;
using Google.Protobuf;
using Google.Protobuf.Collections;
using NLog;

namespace Foundation.Vpn.Security
{
	public sealed class AuthorizationStringBuilder : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationStringBuilder"/> class.
        /// </summary>
        /// <param name="deviceHash">A hash derived from device information.</param>
        /// <param name="version">The application version.</param>
        public AuthorizationStringBuilder(string deviceHash, Version version)
        {
            // The claim set must exist before the constructor's own writes below, since they all
            // go through Claim.
            _writtenFields = new HashSet<object>();

            Check.NotNull(deviceHash, nameof(deviceHash));
            Check.NotNull(version, nameof(version));

            _stream = new MemoryStream();
            // leaveOpen keeps the MemoryStream usable once the coded stream is disposed; Dispose
            // releases both.
            this._output = new CodedOutputStream(_stream, leaveOpen: true);

            // These calls claim five fields, so every builder starts with device hash, app
            // version, client type, protocol version and OS version already written, and they can
            // never be set again.
            this.WriteDeviceInfo(deviceHash, version);
            WritePlatformInfo();
        }

        private void WriteDeviceInfo(string deviceHash, Version version)
        {
            this.Claim(DeviceHashField).Write(this._output, (string) deviceHash);
            this.Claim(AppVersionField).Write(this._output, (uint) version.ToAppVersionInt32());
        }

        private void WritePlatformInfo()
        {
            // The client type and protocol version are fixed values sent with every authorization
            // string.
            this.Claim(ClientTypeField).Write(this._output, (int) 2);
            this.Claim(ProtocolVersionField).Write(this._output, (int) 4);
            this.Claim(OsVersionField).Write(this._output, (string) System.Environment.OSVersion.VersionString.Left(15));
        }
        
        /// <summary>
        /// Sets the endpoint of the server.
        /// </summary>
        /// <param name="endPoint">The server endpoint.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder" /> instance.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <i>endPoint</i> is not IPv4.
        /// </exception>
        public AuthorizationStringBuilder ServerEndPoint(IPEndPoint endPoint)
        {
            Check.NotNull(endPoint, nameof(endPoint));
            // Only IPv4 is allowed because ServerIP encodes the address as a single 32-bit value.
            if (endPoint.AddressFamily != AddressFamily.InterNetwork)
            {
                throw new ArgumentOutOfRangeException(nameof(endPoint), string.Format(
                    CultureInfo.InvariantCulture,
                    "Only address families of InterNetwork is supported: {0}",
                    endPoint.AddressFamily));
            }

            // Both fields get claimed, so a second call throws InvalidOperationException, as does
            // a call made after ToBytes has written the defaults.
            return ServerIP(endPoint.Address)
                .ServerPort(endPoint.Port);
        }
        
         /// <summary>
         /// Sets the server IP address.
         /// Probably should not be used directly. Use <see cref="ServerEndPoint" /> instead.
         /// </summary>
         /// <param name="address">The server IP address.</param>
         /// <returns>The current <see cref="AuthorizationStringBuilder" /> instance.</returns>
        internal AuthorizationStringBuilder ServerIP(IPAddress address)
        {
            this.Claim(ServerIpField).Write(this._output, (uint) BitConverter.ToUInt32(
                address.GetAddressBytes().Reverse().ToArray(), 0));
            return this;
        }

        /// <summary>
        /// Sets the server port.
        /// Probably should not be used directly. Use <see cref="ServerEndPoint"/> instead.
        /// </summary>
        /// <param name="port">The server port.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder" /> instance.</returns>
        internal AuthorizationStringBuilder ServerPort(int port)
        {
            // The cast to uint is unchecked; IPEndPoint ports lie in 0 to 65535, so the varint is
            // at most three bytes.
            this.Claim(ServerPortField).Write(this._output, (uint) port);
            return this;
        }

        /// <summary>
        /// Derives the name of the app from a collection of canonical names.
        /// </summary>
        /// <param name="canonicalNames">A collection containing the names of the app.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder" /> instance.</returns>
        public AuthorizationStringBuilder DeriveAppName(ICollection<string> canonicalNames)
        {
            Check.NotNull(canonicalNames, nameof(canonicalNames));

            // Claiming before the loop means a repeated call throws even if it would pick the same
            // name.
            FieldWriter<int> field = this.Claim(AppNameField);

            // Fallback written when no entry parses; the warning check below compares against this
            // same value.
            AuthorizationString.Types.AppName appName = (AuthorizationString.Types.AppName) 666;
            foreach (var name in canonicalNames)
            {
                AuthorizationString.Types.AppName parsed;
                // Parsing ignores case and the first matching entry wins; Enum.TryParse also turns
                // a numeric string into that number.
                if (Enum.TryParse(name, ignoreCase: true, result: out parsed)) { appName = parsed; break; }
            }

            // An empty collection or one with no match ends here; the fallback is written below
            // whether or not the warning is logged.
            if (appName == (AuthorizationString.Types.AppName) 666 && 
                Logger.IsWarnEnabled)
            {
                Logger.Warn(
                    CultureInfo.InvariantCulture,
                    "Application name could not be derived from {0} (accepted values: {1}",
                    canonicalNames.Format(),
                    Enum.GetNames(typeof (AuthorizationString.Types.AppName)).Format());
            }

            field.Write(this._output, (int) appName);

            return this;
        }

        /// <summary>
        /// Sets the country of the server the user has requested.
        /// </summary>
        /// <param name="country">A two letter ISO 3166 country code.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder" /> instance.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if <i>country</i> does not have a length of 2.
        /// </exception>
        public AuthorizationStringBuilder RequestedCountry(string country)
        {
            Check.NotNull(country, nameof(country));
            // Only the length is checked, so any two characters pass.
            if (country.Length != 2)
            {
                throw new ArgumentOutOfRangeException(nameof(country), "Country ISO is expected to be 2 characters.");
            }

            this.Claim(RequestedCountryField).Write(this._output, (string) country);

            return this;
        }

        /// <summary>
        /// Sets the ID of the connection attempt to the vpn server.
        /// </summary>
        /// <param name="id">The attempt id.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder" /> instance.</returns>
        public AuthorizationStringBuilder ConnectionAttemptId(Guid id)
        {
          RepeatedField<UInt64> connectionAttemptID = new RepeatedField<UInt64>();
          // Guid.ToByteArray yields 16 bytes; each 8-byte half becomes one ulong in the machine's
          // byte order.
          byte[] guidBytes = id.ToByteArray();
          connectionAttemptID.Add(BitConverter.ToUInt64(guidBytes.Take(8).ToArray(), 0));
          connectionAttemptID.Add(BitConverter.ToUInt64(guidBytes.Skip(8).Take(8).ToArray(), 0));

          // The codec's tag carries the length-delimited wire type, so Google.Protobuf writes both
          // values packed: the tag, a length of 16, then 16 raw bytes.
          connectionAttemptID.WriteTo(_output, Claim(ConnectionAttemptIdCodec));

          return this;
        }

        /// <summary>
        /// FieldWriter does not override Equals, so the set tracks the static instance itself, and
        /// the same writer object marks the same field.
        /// </summary>
        private FieldWriter<T> Claim<T>(
            FieldWriter<T> field)
        {
            if ((!_writtenFields.Add(field)))
            {
                throw new InvalidOperationException("A field with the same value has already been written to this builder.");
            }

            return field;
        }

        /// <summary>
        /// Codecs go into the same set as writers, again keyed by instance.
        /// </summary>
        private FieldCodec<T> Claim<T>(
            FieldCodec<T> codec)
        {
            if ((!_writtenFields.Add(codec)))
            {
                throw new InvalidOperationException("A field with the same value has already been written to this builder.");
            }

            return codec;
        }

        private bool IsWritten<T>(FieldWriter<T> field)
        {
            return _writtenFields.Contains(field);
        }

        /// <summary>
        /// Builds the authorization string.
        /// </summary>
        /// <returns>A byte array containing the constructed authorization string.</returns>
        public byte[] ToBytes()
        {
            // Missing server fields get defaults so the output always carries both: IPAddress.Any
            // encodes as 0 and the port as 443. Because the defaults are claimed, calling ToBytes
            // again returns the same bytes.
            if (!this.IsWritten(ServerIpField))
            {
                ServerIP(IPAddress.Any);
            }

            if (!this.IsWritten(ServerPortField))
            {
                ServerPort(443);
            }

            // CodedOutputStream buffers internally; without Flush the MemoryStream would lack the
            // tail of the data.
            this._output.Flush();
            return this._stream.ToArray();
        }

        public void Dispose()
        {
            // The coded stream is disposed first so it is finished with the MemoryStream before
            // that is closed.
            this._output?.Dispose();
            this._stream?.Dispose();
        }

        private readonly MemoryStream _stream;
        private readonly CodedOutputStream _output;
        
        private readonly HashSet<object> _writtenFields;
        private static readonly ILogger Logger;
        private static readonly FieldWriter<string> DeviceHashField;
        private static readonly FieldWriter<uint> ServerIpField;
        private static readonly FieldWriter<uint> ServerPortField;
        private static readonly FieldWriter<int> ClientTypeField;
        private static readonly FieldWriter<int> ProtocolVersionField;
        private static readonly FieldWriter<uint> AppVersionField;
        private static readonly FieldWriter<string> RequestedCountryField;
        private static readonly FieldWriter<string> OsVersionField;
        private static readonly FieldCodec<ulong> ConnectionAttemptIdCodec;
        private static readonly FieldWriter<int> AppNameField;

        static AuthorizationStringBuilder()
        {
            Logger = LogManager.GetCurrentClassLogger();
            // Each tag is the protobuf wire tag, field number shifted left three bits plus wire
            // type: 10 is field 1 length-delimited, 16 is field 2 varint, and 114 is field 14
            // length-delimited.
            DeviceHashField = FieldWriters.ForString(
                tag: 10);
            ServerIpField = FieldWriters.ForUInt32(
                tag: 16);
            ServerPortField = FieldWriters.ForUInt32(
                tag: 24);
            ClientTypeField = FieldWriters.ForInt32(
                tag: 32);
            ProtocolVersionField = FieldWriters.ForInt32(
                tag: 40);
            AppVersionField = FieldWriters.ForUInt32(
                tag: 48);
            RequestedCountryField = FieldWriters.ForString(
                tag: 58);
            OsVersionField = FieldWriters.ForString(
                tag: 90);
            ConnectionAttemptIdCodec = FieldCodec.ForFixed64(tag: 114);
            AppNameField = FieldWriters.ForInt32(
                tag: 120);
        }

        /// <summary>
        /// Pairs a wire tag with the CodedOutputStream method for its value; Write emits the tag
        /// first, then the payload.
        /// </summary>
        private sealed class FieldWriter<T>
        {
            public FieldWriter(uint tag, Action<CodedOutputStream, T> writer)
            {
                _tag = tag;
                _writer = writer;
            }

            public void Write(CodedOutputStream output, T value)
            {
                output.WriteTag(Tag);
                Writer(output, value);
            }
            
            internal uint Tag
            {
                get { return _tag; }
            }
            
            internal Action<CodedOutputStream, T> Writer
            {
                get { return _writer; }
            }
            
            private readonly uint _tag;
            private readonly Action<CodedOutputStream, T> _writer;
        }

        /// <summary>
        /// Binds each scalar type to its matching CodedOutputStream writer; WriteInt32 encodes
        /// negative values as ten-byte varints.
        /// </summary>
        private static class FieldWriters
        {
            public static FieldWriter<string> ForString(
                uint tag)
            {
                return new FieldWriter<string>(
                    tag, (output, value) => output.WriteString(value));
            }

            public static FieldWriter<uint> ForUInt32(
                uint tag)
            {
                return new FieldWriter<uint>(
                    tag, (output, value) => output.WriteUInt32(value));
            }

            public static FieldWriter<int> ForInt32(
                uint tag)
            {
                return new FieldWriter<int>(
                    tag, (output, value) => output.WriteInt32(value));
            }
        }
    }
}
