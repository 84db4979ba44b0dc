using System;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Common.Serialization
{
    public sealed class ReferenceTypeCodec<T> : IBitCodec<T>, IBitCodec where T : class
    {
        private readonly Func<T, byte[]> Encoder;
        private readonly Func<byte[], T> Decoder;

        /// <summary>
        /// The encoder and decoder are called only with non-null arguments, so neither needs its
        /// own null handling.
        /// </summary>
        internal ReferenceTypeCodec(Func<T, byte[]> encoder, Func<byte[], T> decoder)
        {
            Encoder = encoder;
            Decoder = decoder;
        }

        #region IBitCodec<T> Members

        /// <summary>
        /// Decodes the specified byte data into an object of type <typeparamref name="T"/>, returning null for null data.
        /// </summary>
        [return: NotNullIfNotNull("bytes")]
        public T? Encode(byte[]? bytes) => bytes != null ? Decoder(bytes) : default;

        /// <summary>
        /// Encodes the specified object into a byte array, returning null for a null object.
        /// </summary>
        [return: NotNullIfNotNull("value")]
        public byte[]? Encode(T? value) => value != null ? Encoder(value) : default;

        #endregion

        #region IInputBitCodec Members

        /// <summary>
        /// Untyped callers reuse the typed byte-array overload, so both paths decode identically.
        /// </summary>
        [return: NotNullIfNotNull("bytes")]
        object? IInputBitCodec.Encode(byte[]? bytes) => bytes == null ? default : Encode(bytes);

        #endregion

        #region IOutputBitCodec Members

        [return: NotNullIfNotNull("value")]
        byte[]? IOutputBitCodec.Encode(object? value)
        {
            // Null returns before the cast, so SafeCast only ever sees non-null values and untyped
            // callers get the same null pass-through as typed ones.
            if (value == null)
                return default;
            // Untyped input is converted to T here so that the typed overload, not the caller,
            // decides how it is encoded.
            BitCodec.SafeCast<T>(value, out T cast);
            return Encode(cast);
        }

        #endregion
    }
}
