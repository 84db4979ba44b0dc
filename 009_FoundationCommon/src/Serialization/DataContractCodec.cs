using System.IO;
using System.Runtime.Serialization;
using Foundation.Annotations;

#nullable enable

namespace Foundation.Common.Serialization
{
    public static class DataContractCodec
    {
        /// <summary>
        /// Creates a <see cref="IBitCodec"/> which is able to serialize the target type using the
        /// <see cref="XmlSerializer"/> or <see cref="DataContractSerializer"/>.
        /// </summary>
        /// <typeparam name="T">Specifies the type to process using WCF serialization.</typeparam>
        public static IBitCodec<T> Create<T>()
        {
            ObjectFormatter.EnsureDataContract<T>();

            return new DataContractCodecAdapter<T>();
        }

        private sealed class DataContractCodecAdapter<T> : IBitCodec<T>
        {
            public T Encode(byte[] bytes)
            {
                // The byte array must not be null; the stream comes from the shared stream manager
                // and is disposed when decoding ends.
                using var stream = Foundation.Common.IO.MemoryStreamManager.GetStream(Check.NotNull(bytes));

                return ObjectFormatter.DeserializeDataContract<T>(stream, StreamFormatType.ByteArray, out _);
            }

            public byte[] Encode(T value)
            {
                using var stream = new MemoryStream();
                ObjectFormatter.SerializeDataContract(value, stream);
                // ToArray copies only the written bytes, not the stream's spare buffer capacity.
                return stream.ToArray();
            }
        }
    }
}
