/*
 * Codec that only changes a value's type to ConvertTo through the inherited Encode.
 */
using System;

namespace Foundation.Common.Data.Coding
{
    internal sealed class ChangeTypeCodec : Codec
    {
        private static readonly (Type, Type)[] EmptyCodecs = Array.Empty<(Type, Type)>();

        public ChangeTypeCodec(TypeCode convertTo)
        {
            ConvertTo = convertTo;
        }

        protected internal override (Type, Type)[] GetSupportedCodecPairs()
        {
            // Returns one shared empty array, so this codec advertises no pairs.
            return EmptyCodecs;
        }
    }
}
