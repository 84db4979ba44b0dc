/*
 * Turns values into strings with the invariant culture, then hands the string to Codec.Encode,
 * which changes it to ConvertTo when that is not Empty. IFormattable values use the stored format,
 * while IPAddress, Uri, Version and other objects use their plain ToString. The explicit interface
 * methods route through the typed string overloads before that base conversion.
 */
using System;
using System.Globalization;
using System.Net;
using Foundation.Common.Reflection;

namespace Foundation.Common.Data.Coding
{
    internal sealed class ToStringCodec : Codec, IFormattableCodec, IVersionCodec, IIPAddressCodec, IUriCodec
    {
        /// <summary>
        /// Shared with ToStringAttribute, which returns this table without building a codec.
        /// </summary>
        internal static readonly (Type, Type)[] CodecPairs =
        {
            (TypeCache.IFormattable, TypeCache.String),
            (TypeCache.IFormattable, TypeCache.Object),
        };

        /// <summary>
        /// Null when built with no format, and IFormattable.ToString then uses the type's default
        /// format.
        /// </summary>
        private readonly string _format;

        public ToStringCodec()
        {
        }

        public ToStringCodec(string format)
        {
            _format = format;
        }

        public string Format => _format;

        public override object? Encode(object? value)
        {
            if (value == null) return null;
            if (value is IFormattable f)
                return base.Encode(Encode(f));

            // Objects that are not IFormattable ignore Format.
            return base.Encode(value.ToString());
        }

        public string? Encode(IFormattable? value)
        {
            if (value == null) return null;
            // For example, 3.5 with format "F2" gives "3.50", always with a period as the decimal
            // separator.
            return value.ToString(Format, CultureInfo.InvariantCulture);
        }

        public string? Encode(IPAddress? value)
        {
            if (value == null) return null;
            return value.ToString();
        }

        public string? Encode(Uri? value)
        {
            if (value == null) return null;
            return value.ToString();
        }

        public string? Encode(Version? value)
        {
            if (value == null) return null;
            return value.ToString();
        }

        protected internal override (Type, Type)[] GetSupportedCodecPairs()
        {
            return CodecPairs;
        }

        object? ICodec<IFormattable, object>.Encode(IFormattable? value)
        {
            // As in Encode(object): an unset value stays null rather than failing the conversion.
            if (value == null) return null;
            return base.Encode(Encode(value));
        }

        object? ICodec<IPAddress, object>.Encode(IPAddress? value)
        {
            return base.Encode(Encode(value));
        }

        object? ICodec<Uri, object>.Encode(Uri? value)
        {
            return base.Encode(Encode(value));
        }

        object? ICodec<Version, object>.Encode(Version? value)
        {
            return base.Encode(Encode(value));
        }
    }
}
