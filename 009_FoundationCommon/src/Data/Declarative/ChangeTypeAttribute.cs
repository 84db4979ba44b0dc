/*
 * Property attribute that records a TypeCode to convert to and turns it into a ChangeTypeCodec,
 * leaving TargetType at its default.
 */
using System;
using Foundation.Common.Data.Coding;

namespace Foundation.Common.Data.Declarative
{
    /// <summary>
    ///     Creates <see cref="ChangeTypeCodec" /> from target type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ChangeTypeAttribute : CodecAttribute
    {
        public ChangeTypeAttribute(TypeCode convertTo)
        {
            ConvertTo = convertTo;
        }

        protected override Type CodecType => typeof(ChangeTypeCodec);

        /// <inheritdoc />
        public override Codec CreateCodec()
        {
            // Builds a fresh codec on each call, passing only ConvertTo.
            return new ChangeTypeCodec(ConvertTo);
        }
    }
}
