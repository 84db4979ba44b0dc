/*
 * Builds a protobuf-encoded authorization message by writing tagged fields straight into a
 * CodedOutputStream backed by an in-memory buffer, with no generated message class. The
 * constructor writes the device, version, protocol, platform and OS fields at once. Fluent calls
 * then append the endpoint, server kind, country and attempt id. Each field may be written at most
 * once per instance, tracked in a shared set. ToBytes fills in the IP and port if they were never
 * set, flushes, and returns the bytes; fields appear in call order rather than tag order.
 */
#define CODE_ANALYSIS

namespace Foundation.Vpn.Hydra
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using Foundation.Common;
    using Google.Protobuf;
    using Google.Protobuf.Collections;

    /// <summary>
    /// Provides support for constructing an authorization protocol parameter.
    /// </summary>
    public sealed class AuthorizationStringBuilder : IDisposable
    {
        /// <summary>
        /// Receives every encoded byte; ToBytes copies it out, and Dispose releases it.
        /// </summary>
        private readonly MemoryStream buffer;
        /// <summary>
        /// Made with leaveOpen set to true, so disposing it leaves the buffer open; Dispose
        /// therefore disposes both.
        /// </summary>
        private readonly CodedOutputStream output;
        /// <summary>
        /// Holds the static field descriptors and codecs already written by this instance.
        /// Membership is by reference, since each descriptor is a single static instance.
        /// </summary>
        private readonly HashSet<object> constructed;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationStringBuilder"/> class.
        /// </summary>
        /// <param name="deviceHash">The device identifier.</param>
        /// <param name="version">The application version</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        public AuthorizationStringBuilder(string deviceHash, Version version)
        {
            // Created before the argument checks so the Construct calls below can use it.
            constructed = new HashSet<object>();
            Guard.ThrowIfNullArgument(deviceHash, "deviceHash");
            Guard.ThrowIfNullArgument(version, "version");

            this.buffer = new MemoryStream();
            this.output = new CodedOutputStream(this.buffer, true);

            // Each Construct call records its field, so a later attempt to write the same field on
            // this builder throws InvalidOperationException.
            this.Construct(DeviceIdField).WriteTo(this.output, deviceHash);
            // The Int32 app version is cast to uint; a negative value wraps to a large unsigned
            // number instead of failing.
            this.Construct(AppVersionField).WriteTo(this.output, (uint)Foundation.Extensions.AssemblyExtensions.ToAppVersionInt32(version));
            this.Construct(ProtocolVersionField).WriteTo(this.output, 2);
            this.Construct(PlatformIdField).WriteTo(this.output, 4);
            // The OS version string is passed through Left(15) before it is written.
            this.Construct(OsVersionField).WriteTo(this.output, System.Environment.OSVersion.VersionString.Left(15));
        }

        /// <summary>
        /// Retrieves the soo endpoint.
        /// </summary>
        /// <param name="endPoint">The Soo endpoint.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder"/> instance.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The endpoint must contain an IPv4 address.
        /// </exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        public AuthorizationStringBuilder ServerEndPoint(IPEndPoint endPoint)
        {
            Guard.ThrowIfNullArgument(endPoint, "endPoint");
            // Only IPv4 is accepted because ipAdress packs the address into a single 32-bit field.
            if (endPoint.AddressFamily != AddressFamily.InterNetwork)
            {
                throw new ArgumentOutOfRangeException(
                    "endPoint",
                    string.Format("The Soo endpoint supports only IPv4 addresses, not {0}.", endPoint.AddressFamily));
            }

            return this.ipAdress(endPoint.Address)
                .port(endPoint.Port);
        }

        /// <summary>
        /// Retrieves the soo ip address.
        /// </summary>
        /// <param name="address">The IPv4 address.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder"/> instance.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal AuthorizationStringBuilder ipAdress(IPAddress address)
        {
            this.Construct(IpAddressField).WriteTo(this.output, BitConverter.ToUInt32(Enumerable.Reverse(address.GetAddressBytes()).ToArray(), 0));
            return this;
        }

        /// <summary>
        /// Retrieves the soo port.
        /// </summary>
        /// <param name="portNumber">The port number.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder"/> instance.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal AuthorizationStringBuilder port(int portNumber)
        {
            // IPEndPoint keeps ports within 0 to 65535, so the cast to uint keeps the value when
            // called from ServerEndPoint.
            this.Construct(PortField).WriteTo(this.output, (uint)portNumber);
            return this;
        }

        /// <summary>
        /// Sets a value indicating whether this Soo wants a BetterInternet server.
        /// </summary>
        /// <returns>The current <see cref="AuthorizationStringBuilder"/> instance.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AuthorizationStringBuilder IsVelbeLor()
        {
            // Writes 3 to the shared core-flags field. Calling this after IsHotspotShield, or
            // twice, throws because the field is already recorded.
            this.Construct(CoreFlagsField).WriteTo(this.output, 3);
            return this;
        }

        /// <summary>
        /// Sets a value indicating whether this Soo wants a HotspotShield (Premium) server.
        /// </summary>
        /// <returns>The current <see cref="AuthorizationStringBuilder"/> instance.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AuthorizationStringBuilder IsHotspotShield()
        {
            // Writes 0 to the same core-flags field as IsVelbeLor, so only one of the two may be
            // called on a builder.
            this.Construct(CoreFlagsField).WriteTo(this.output, 0);
            return this;
        }

        /// <summary>
        /// Retrieves the id of the requested country.
        /// </summary>
        /// <param name="country">The name of the requested country.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder"/> instance.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The name of the country must be a two-letter abbreviation.
        /// </exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AuthorizationStringBuilder RequestedCountry(string country)
        {
            Guard.ThrowIfNullArgument(country, "country");
            // Only the length is checked; any two characters are accepted.
            if (country.Length != 2)
            {
                throw new ArgumentOutOfRangeException("country", "The country name must be a two-letter abbreviation.");
            }

            this.Construct(RequestedCountryField).WriteTo(this.output, country);
            return this;
        }

        /// <summary>
        /// Sets the connection attempt id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The current <see cref="AuthorizationStringBuilder"/> instance.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AuthorizationStringBuilder ConnectionAttemptId(Guid id)
        {
            // The 16 Guid bytes are split into two 64-bit values and read in host byte order by
            // BitConverter.
            var value = new RepeatedField<ulong>();
            var bytes = id.ToByteArray();
            value.Add(BitConverter.ToUInt64(bytes.Take(8).ToArray(), 0));
            value.Add(BitConverter.ToUInt64(bytes.Skip(8).Take(8).ToArray(), 0));
            // The codec's tag 114 is field 14 with the length-delimited wire type, so the two
            // values are written packed: the tag, a length of 16, then two 8-byte fixed64 values.
            // The codec is recorded before anything is written, so a second call throws without
            // adding bytes.
            value.WriteTo(this.output, this.Construct(ConnectionAttemptIdCodec));

            return this;
        }

        #region Message definition

        /// <summary>
        /// Returns the descriptor unchanged; its only job is to enforce the one-write-per-field
        /// rule before the caller writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ProtocolField<T> Construct<T>(AuthorizationStringBuilder.ProtocolField<T> field)
        {
            if (!constructed.Add(field))
            {
                throw new InvalidOperationException("This protocol field was constructed already.");
            }

            return field;
        }

        /// <summary>
        /// Same once-only check as the overload above, for the packed repeated codec, which is not
        /// a ProtocolField.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FieldCodec<T> Construct<T>(FieldCodec<T> codec)
        {
            if (!constructed.Add(codec))
            {
                throw new InvalidOperationException("This protocol field was constructed already.");
            }

            return codec;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsConstructed<T>(AuthorizationStringBuilder.ProtocolField<T> field)
        {
            // Used by ToBytes to tell whether the IP and port were supplied, so defaults are added
            // only when missing.
            return this.constructed.Contains(field);
        }

        private static class FieldFactory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static AuthorizationStringBuilder.ProtocolField<string> StringField(uint tag)
            {
                // The writer emits only the value; ProtocolField.WriteTo writes the tag first.
                return new AuthorizationStringBuilder.ProtocolField<string>(tag, (output, value) => output.WriteString(value));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static AuthorizationStringBuilder.ProtocolField<uint> UInt32Field(uint tag)
            {
                return new AuthorizationStringBuilder.ProtocolField<uint>(tag, (output, value) => output.WriteUInt32(value));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static AuthorizationStringBuilder.ProtocolField<int> Int32Field(uint tag)
            {
                return new AuthorizationStringBuilder.ProtocolField<int>(tag, (output, value) => output.WriteInt32(value));
            }
        }

        /// <summary>
        /// Tags are precomputed as field number times 8 plus wire type. For example, 10 is field 1
        /// length-delimited, 16 is field 2 varint, and 58 is field 7 length-delimited.
        /// </summary>
        private static readonly ProtocolField<string> DeviceIdField = FieldFactory.StringField(10);
        private static readonly ProtocolField<uint> IpAddressField = FieldFactory.UInt32Field(16);
        private static readonly ProtocolField<uint> PortField = FieldFactory.UInt32Field(24);
        private static readonly ProtocolField<int> ProtocolVersionField = FieldFactory.Int32Field(32);
        private static readonly ProtocolField<int> PlatformIdField = FieldFactory.Int32Field(40);
        private static readonly ProtocolField<uint> AppVersionField = FieldFactory.UInt32Field(48);
        private static readonly ProtocolField<string> RequestedCountryField = FieldFactory.StringField(58);
        private static readonly ProtocolField<string> OsVersionField = FieldFactory.StringField(90);
        private static readonly FieldCodec<ulong> ConnectionAttemptIdCodec = FieldCodec.ForFixed64(114);
        /// <summary>
        /// 120 is field 15 with the varint wire type.
        /// </summary>
        private static readonly ProtocolField<int> CoreFlagsField = FieldFactory.Int32Field(120);
        /// <summary>
        /// Pairs a precomputed raw tag with a typed value writer, so each field's wire encoding is
        /// fixed when the static descriptors are created.
        /// </summary>
        private sealed class ProtocolField<T>
        {
            private readonly uint tag;

            private readonly Action<CodedOutputStream, T> writer;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ProtocolField(uint tag, Action<CodedOutputStream, T> writer)
            {
                this.tag = tag;
                this.writer = writer;
            }

            internal uint Tag
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return this.tag; }
            }

            internal Action<CodedOutputStream, T> Writer
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return this.writer; }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteTo(CodedOutputStream output, T value)
            {
                // The tag must precede the value; WriteTag writes the raw number as given, so it
                // must already include the wire type.
                output.WriteTag(Tag);
                Writer(output, value);
            }
        }
        #endregion

        #region IDisposable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Disposes the coded stream first, then the buffer, which the coded stream leaves
            // open.
            if (this.output != null)
            {
                this.output.Dispose();
            }

            if (this.buffer != null)
            {
                this.buffer.Dispose();
            }
        }

        #endregion

        #region Serialisation

        /// <summary>
        /// Retrieves the byte representation of the authorization request message.
        /// </summary>
        /// <returns>A byte array containing all required fields for Authorization.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ToBytes()
        {
            // With no endpoint set, IPAddress.Any is written, which packs to 0.
            if (!IsConstructed(IpAddressField))
            {
                ipAdress(IPAddress.Any);
            }

            // With no port set, 443 is written. Both defaults are recorded, so a later
            // ServerEndPoint call on this builder throws.
            if (!IsConstructed(PortField))
            {
                port(443);
            }

            // CodedOutputStream buffers internally, so without this flush the returned array could
            // miss the last fields. A second ToBytes call returns the whole message again.
            output.Flush();
            return buffer.ToArray();
        }

        #endregion
    }
}
