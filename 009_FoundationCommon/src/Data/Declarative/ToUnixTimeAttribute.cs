using System;
using Foundation.Common.Data.Coding;

namespace Foundation.Common.Data.Declarative
{
    /// <summary>
    ///     When applied on <see cref="DateTime" /> and <see cref="DateTimeOffset" /> types, it is converted to (long) form,
    ///     representing UNIX time, according to the <see cref="Kind" /> and the <see cref="CodecAttribute.TargetType" />
    ///     specified.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ToUnixTimeAttribute : CodecAttribute
    {
        private readonly Type _convertFrom;
        private UnixTimeKind _kind;

        /// <summary>
        ///     Kind of unix time returned.
        /// </summary>
        public UnixTimeKind Kind
        {
            get => _kind;
            set => _kind = value;
        }

        /// <inheritdoc />
        protected override Type CodecType => _convertFrom;

        /// <inheritdoc />
        public override Codec CreateCodec()
        {
            // TargetType and ConvertTo are copied so the codec can turn the Unix time into another
            // TypeCode after computing it.
            return new ToUnixTimeCodec(Kind)
            {
                TargetType = TargetType,
                ConvertTo = ConvertTo
            };
        }

        protected internal override (Type, Type)[] GetSupportedCodecPairs()
        {
            return ToUnixTimeCodec.CodecPairs;
        }

        public ToUnixTimeAttribute()
        {
            _convertFrom = typeof(ToUnixTimeCodec);
        }
    }
}
