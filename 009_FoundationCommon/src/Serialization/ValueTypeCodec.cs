/*
 * Adapts a pair of delegates into a bit codec for a struct type. Encode(T) produces bytes through
 * the encoder, Encode(byte[]) produces a T through the decoder, and the explicit object-based
 * members route to these two.
 */
using System;
using Foundation.Annotations;
using JetBrains.Annotations;

namespace Foundation.Common.Serialization
{
    public sealed class ValueTypeCodec<T> : IBitCodec<T>, IBitCodec
        where T : struct
    {
        #region Private Fields

        private readonly Func<T, byte[]> _encoder;
        private readonly Func<byte[], T> _decoder;

        #endregion Private Fields

        #region Internal Constructors

        internal ValueTypeCodec(Func<T, byte[]> encoder, Func<byte[], T> decoder)
        {
            _encoder = encoder;
            _decoder = decoder;
        }

        #endregion Internal Constructors

        #region Private Properties

        private Func<T, byte[]> Encoder
        {
            get { return _encoder; }
        }

        private Func<byte[], T> Decoder
        {
            get { return _decoder; }
        }

        #endregion Private Properties

        #region Public Methods

        public T Encode([NotNull] byte[] bytes)
        {
            // Only the byte array is checked; the decoder receives the value that Check.NotNull
            // returns.
            return Decoder(Check.NotNull(bytes, nameof(bytes)));
        }

        public byte[] Encode(T value)
        {
            return Encoder(value);
        }

        object IInputBitCodec.Encode([NotNull] byte[] bytes)
        {
            return Encode(bytes);
        }

        byte[] IOutputBitCodec.Encode(object value)
        {
            T parameter;
            // BitCodec.SafeUnbox supplies the T, which the typed overload then encodes.
            BitCodec.SafeUnbox(value, out parameter);
            return Encode(parameter);
        }

        #endregion Public Methods
    }
}
