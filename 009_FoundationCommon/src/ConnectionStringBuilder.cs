/*
 * Builds a Base64 connection string by writing protobuf fields straight into a CodedOutputStream
 * over a MemoryStream. The constructor checks its arguments and writes the fixed fields.
 * RequestedCountry and ConnectionAttemptId append optional fields in the order they are called,
 * and each returns the builder for chaining. ToString flushes the coded stream and Base64-encodes
 * everything written so far, and Dispose releases both streams.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Foundation.Common.Extensions;

#endregion

namespace Foundation.Common
{
    public sealed class ConnectionStringBuilder : IDisposable
    {
        // ReSharper disable InconsistentNaming
        // ReSharper disable UnusedMember.Local
        private enum AppName
        {
            [OriginalName("CALNOREN")] Calnoren = 0,
            [OriginalName("COMSCORE")] Comscore = 1,
            [OriginalName("HEXA")] Hexa = 2,
            [OriginalName("VELBELOR")] Velbelor = 3,
        } // ReSharper restore UnusedMember.Local

        private enum Network
        {
            [OriginalName("WIFI")] Wifi = 0,
            [OriginalName("LAN")] Lan = 1,
            [OriginalName("CELLULAR")] Cellular = 2,
        } // ReSharper restore InconsistentNaming

        // ReSharper disable InconsistentNaming
        // ReSharper disable MemberHidesStaticFromOuterClass
        private enum Platform
        {
            [OriginalName("ANDROID")] Android = 0,
            [OriginalName("IPHONE")] Iphone = 1,
            [OriginalName("WINDOWS")] Windows = 2,
            [OriginalName("MAC")] Mac = 3,
        } // ReSharper restore MemberHidesStaticFromOuterClass

        private enum Protocol
        {
            [OriginalName("OVPN_UDP")] OvpnUdp = 0,
            [OriginalName("OVPN_TCP")] OvpnTcp = 1,
            [OriginalName("PROXY")] Proxy = 2,
            [OriginalName("IPSEC")] Ipsec = 3,
            [OriginalName("HYDRA")] Hydra = 4,
        } // ReSharper restore InconsistentNaming

        /// <summary>
        /// Each tag packs the field number and wire type as (field &lt;&lt; 3) | type. For example,
        /// 10 is field 1 length-delimited, 16 is field 2 varint, and 114 is field 14
        /// length-delimited.
        /// </summary>
        private static readonly FieldCodec<string> DeviceHashCodec = FieldCodec.ForString(10);
        private static readonly FieldCodec<uint> ServerIPCodec = FieldCodec.ForUInt32(16);
        private static readonly FieldCodec<uint> ServerPortCodec = FieldCodec.ForUInt32(24);
        private static readonly FieldCodec<int> PlatformCodec = FieldCodec.ForInt32(32);
        private static readonly FieldCodec<int> ProtocolCodec = FieldCodec.ForInt32(40);
        private static readonly FieldCodec<uint> ClientVersionCodec = FieldCodec.ForUInt32(48);
        private static readonly FieldCodec<string> RequestedCountryCodec = FieldCodec.ForString(58);
        private static readonly FieldCodec<string> PlatformInfoCodec = FieldCodec.ForString(90);
        private static readonly FieldCodec<ulong> ConnectionAttemptIdCodec = FieldCodec.ForFixed64(114);
        private readonly MemoryStream _memoryStream;
        private readonly CodedOutputStream _codedOutputStream;

        #region Constructor

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
             MessageId = "System.String.Format(System.String,System.Object)")]
        public ConnectionStringBuilder(string deviceHash, IPEndPoint serverEndPoint, Version version)
        {
            // Check required arguments
            Guard.ThrowIfNullArgument(deviceHash, "deviceHash");
            Guard.ThrowIfNullArgument(serverEndPoint, "serverEndPoint");
            Guard.ThrowIfNullArgument(version, "version");

            // Only IPv4 is accepted because the address is encoded below as a single 32-bit value.
            if (serverEndPoint.AddressFamily != AddressFamily.InterNetwork)
            {
                throw new ArgumentOutOfRangeException("serverEndPoint",
                    string.Format("Address Family {0} is not supported",
                                  serverEndPoint.AddressFamily));
            }

            _memoryStream = new MemoryStream();
            // leaveOpen is true, so disposing the coded stream does not close _memoryStream;
            // Dispose therefore disposes both.
            _codedOutputStream = new CodedOutputStream(_memoryStream, true);

            DeviceHashCodec.WriteTagAndValue(_codedOutputStream, deviceHash);
            ServerIPCodec.WriteTagAndValue( _codedOutputStream, BitConverter.ToUInt32(Enumerable.Reverse(serverEndPoint.Address.GetAddressBytes()).ToArray(), 0));
            ServerPortCodec.WriteTagAndValue(_codedOutputStream, (uint) serverEndPoint.Port);
            uint clientVersion = (uint) (Math.Max(version.Major, 0)*10000 + Math.Max(version.Minor, 0)*100 +
                                           Math.Max(version.Revision, 0));
            ClientVersionCodec.WriteTagAndValue( _codedOutputStream, clientVersion);
            // Platform and protocol are fixed and written as their enum numbers, 2 and 4.
            PlatformCodec.WriteTagAndValue(_codedOutputStream, (int) Platform.Windows);
            ProtocolCodec.WriteTagAndValue(_codedOutputStream, (int) Protocol.Hydra);
            PlatformInfoCodec.WriteTagAndValue(_codedOutputStream, Environment.OSVersion.VersionString.Left(15));
        }

        #endregion
        #region Methods

        public ConnectionStringBuilder RequestedCountry(string country)
        {
            Guard.ThrowIfNullArgument(country, "country");

            // Only the length is checked, so any two characters pass.
            if (country.Length != 2)
            {
                throw new ArgumentOutOfRangeException("country", "Contry code must conform to ISO 3166-1 alpha-2 format");
            }
            // The field is appended after whatever was written before, and a second call writes it
            // again.
            RequestedCountryCodec.WriteTagAndValue(_codedOutputStream, country);
            return this;
        }

        public ConnectionStringBuilder ConnectionAttemptId(Guid id)
        {
            var values = new RepeatedField<ulong>();
            // The 16 bytes from ToByteArray are split into two 8-byte halves, and each half is
            // read as a ulong in machine byte order.
            byte[] guidData = id.ToByteArray();
            values.Add(BitConverter.ToUInt64(guidData.Take(8).ToArray(), 0));
            values.Add(BitConverter.ToUInt64(guidData.Skip(8).Take(8).ToArray(), 0));

            // The codec's tag is length-delimited, so both values go out packed: one tag, a length
            // of 16, then the two fixed64 values.
            values.WriteTo(_codedOutputStream, ConnectionAttemptIdCodec);
            return this;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            if (_codedOutputStream != null)
            {
                _codedOutputStream.Dispose();
            }
            if (_memoryStream != null)
            {
                _memoryStream.Dispose();
            }
        }

        #endregion

        #region Object Overrides

        public override string ToString()
        {
            // CodedOutputStream buffers its writes, so without Flush the tail of the data would be
            // missing from _memoryStream.
            _codedOutputStream.Flush();

            // ToArray copies the whole stream regardless of position. ToString can therefore be
            // called repeatedly, and more fields can be appended afterwards.
            return Convert.ToBase64String(_memoryStream.ToArray());
        }

        #endregion
    }
} // Hotspot Shield/Foundation.Common/Binaries/ConnectionStringBuilder.cs
