using System;
using Foundation.Annotations;
using Foundation.Common.Data.Coding;

namespace Foundation.Common.Data.Declarative
{
    /// <summary>
    ///     Converts the source type to <c>string</c> with the given <see cref="Format" />
    ///     using <see cref="ToStringCodec" />.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ToStringAttribute : CodecAttribute
    {
        private readonly string _format;

        public ToStringAttribute()
        {
        }

        public ToStringAttribute([NotNull] string format)
        {
            // A null format is rejected here, while the parameterless constructor leaves Format
            // null, which IFormattable.ToString treats as the general format.
            _format = Check.NotNull(format, nameof(format));
        }

        /// <summary>
        ///     A format that will be passed to the custom codec, that will be handling the conversions.
        /// </summary>
        public string Format => _format;

        protected override Type CodecType => typeof(ToStringCodec);

        /// <inheritdoc />
        public override Codec CreateCodec()
        {
            return new ToStringCodec(Format)
            {
                TargetType = TargetType,
                ConvertTo = ConvertTo
            };
        }

        /// <summary>
        /// Returns the codec's fixed list, so only IFormattable sources are reported even though
        /// the codec also encodes Uri, IPAddress and Version.
        /// </summary>
        protected internal override (Type, Type)[] GetSupportedCodecPairs()
        {
            return ToStringCodec.CodecPairs;
        }
    }
}
