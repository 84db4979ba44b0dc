using System.IO.Compression;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Foundation.Common.Security;
using Newtonsoft.Json;

namespace Foundation.Common.Serialization
{
    /// <summary>
    /// Turns objects into JSON, XML or binary XML and back. Data contracts stored as bytes start
    /// with one byte of ObjectFormatterHint.StreamFormatHint telling how the rest is written
    /// (markup, compressed with deflate, protected); those stored as text are plain markup.
    /// </summary>
    public static class ObjectFormatter
    {
        public static string ToJson(object value) => JsonConvert.SerializeObject(value);

        public static string FormatToJson<T>(T value) => JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.Indented);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        public static string ToString(object value, MarkupType markupType)
        {
            if (value is null)
                return string.Empty;
            using (var stream = new MemoryStream())
            {
                GetSerializer(value.GetType(), markupType).WriteObject(stream, value);
                var bytes = stream.ToArray();
                return markupType == MarkupType.Binary ? Convert.ToBase64String(bytes) : Encoding.UTF8.GetString(bytes);
            }
        }

        public static ISerializerProxy GetSerializer(Type type, MarkupType markupType)
        {
            switch (markupType)
            {
                case MarkupType.Json:
                    return new JsonSerializerProxy(type);
                case MarkupType.Xml:
                    return new DataContractSerializerProxy(type, false);
                case MarkupType.Binary:
                    return new DataContractSerializerProxy(type, true);
                default:
                    throw new ArgumentOutOfRangeException(nameof(markupType), markupType, null);
            }
        }

        public static ISerializerProxy<T> GetSerializer<T>(MarkupType markupType) => new SerializerProxy<T>(GetSerializer(typeof(T), markupType));

        public static bool IsDataContract<T>() => IsDataContract(typeof(T));

        private static bool IsDataContract(Type type)
        {
            if (type.IsArray)
                return IsDataContract(type.GetElementType());
            return type.IsDefined(typeof(DataContractAttribute), false) || type.IsDefined(typeof(CollectionDataContractAttribute), false);
        }

        public static void EnsureDataContract<T>()
        {
            if (!IsDataContract<T>())
                throw new InvalidOperationException($"Type {typeof(T)} is not a data contract.");
        }

        public static ObjectFormatterHint GetObjectFormatterHint<T>() => ObjectFormatterHint.PlainText;

        /// <summary>
        /// Writes text when the hint asks for neither compression nor protection; else bytes.
        /// </summary>
        public static StreamFormatType SerializeDataContract<T>(T value, Stream stream, ObjectFormatterHint hint)
        {
            if (hint.StreamFormatType == StreamFormatType.Utf8String && hint.MarkupType != MarkupType.Binary)
            {
                GetSerializer(typeof(T), hint.MarkupType).WriteObject(stream, value);
                return StreamFormatType.Utf8String;
            }

            WriteBytes(value, stream, hint);
            return StreamFormatType.ByteArray;
        }

        /// <summary>
        /// Always writes the byte form, read back with StreamFormatType.ByteArray.
        /// </summary>
        public static void SerializeDataContract<T>(T value, Stream stream) => WriteBytes(value, stream, GetObjectFormatterHint<T>());

        /// <summary>
        /// A string is read as text, a byte array as the byte form.
        /// </summary>
        public static T DeserializeDataContract<T>(object serializedValue)
        {
            switch (serializedValue)
            {
                case string text:
                    using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                        return DeserializeDataContract<T>(stream, StreamFormatType.Utf8String, out _);
                case byte[] bytes:
                    using (var stream = new MemoryStream(bytes))
                        return DeserializeDataContract<T>(stream, StreamFormatType.ByteArray, out _);
                default:
                    throw new NotSupportedException("A data contract is read from a string or a byte array.");
            }
        }

        public static T DeserializeDataContract<T>(Stream stream, StreamFormatType formatType, out ObjectFormatterHint hint)
        {
            if (formatType == StreamFormatType.Utf8String)
            {
                using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
                {
                    var text = reader.ReadToEnd();
                    var markupType = text.TrimStart().StartsWith("<", StringComparison.Ordinal) ? MarkupType.Xml : MarkupType.Json;
                    hint = new ObjectFormatterHint(markupType, MarkupCompression.Disable);
                    using (var textStream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                        return (T)GetSerializer(typeof(T), markupType).ReadObject(textStream);
                }
            }

            var header = stream.ReadByte();
            if (header < 0)
                throw new SerializationException("The stream is empty.");
            var formatHint = (byte)header;
            var secure = ObjectFormatterHint.IsSecured(formatHint);
            var compressed = ObjectFormatterHint.IsCompressed(formatHint);
            hint = new ObjectFormatterHint(ObjectFormatterHint.DecodeMarkupType(formatHint), compressed ? MarkupCompression.Force : MarkupCompression.Disable, secure);

            byte[] payload;
            using (var rest = new MemoryStream())
            {
                stream.CopyTo(rest);
                payload = rest.ToArray();
            }

            if (secure)
                payload = ObjectProtector.ExposeBytesInternal(payload);

            using (var payloadStream = new MemoryStream(payload))
            using (var content = compressed ? (Stream)new DeflateStream(payloadStream, CompressionMode.Decompress) : payloadStream)
                return (T)GetSerializer(typeof(T), hint.MarkupType).ReadObject(content);
        }

        private static void WriteBytes<T>(T value, Stream stream, ObjectFormatterHint hint)
        {
            byte[] payload;
            using (var buffer = new MemoryStream())
            {
                var compressed = hint.Compression != MarkupCompression.Disable;
                using (var content = compressed ? (Stream)new DeflateStream(buffer, CompressionMode.Compress, true) : buffer)
                {
                    GetSerializer(typeof(T), hint.MarkupType).WriteObject(content, value);
                }

                payload = buffer.ToArray();
            }

            if (hint.Secure)
                payload = ObjectProtector.ProtectBytesInternal(payload);

            stream.WriteByte(hint.StreamFormatHint);
            stream.Write(payload, 0, payload.Length);
        }

        private sealed class JsonSerializerProxy : ISerializerProxy
        {
            private readonly Type _type;

            public JsonSerializerProxy(Type type)
            {
                _type = type;
            }

            public void WriteObject(Stream stream, object graph)
            {
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
                    JsonSerializer.CreateDefault().Serialize(writer, graph, _type);
            }

            public object ReadObject(Stream stream)
            {
                using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
                using (var jsonReader = new JsonTextReader(reader))
                    return JsonSerializer.CreateDefault().Deserialize(jsonReader, _type);
            }
        }

        private sealed class DataContractSerializerProxy : ISerializerProxy
        {
            private readonly DataContractSerializer _serializer;
            private readonly bool _binary;

            public DataContractSerializerProxy(Type type, bool binary)
            {
                _serializer = new DataContractSerializer(type);
                _binary = binary;
            }

            public void WriteObject(Stream stream, object graph)
            {
                using (var writer = _binary ? XmlDictionaryWriter.CreateBinaryWriter(stream, null, null, false) : XmlDictionaryWriter.CreateTextWriter(stream, Encoding.UTF8, false))
                    _serializer.WriteObject(writer, graph);
            }

            public object ReadObject(Stream stream)
            {
                using (var reader = _binary ? XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max) : XmlDictionaryReader.CreateTextReader(stream, XmlDictionaryReaderQuotas.Max))
                    return _serializer.ReadObject(reader);
            }
        }

        private sealed class SerializerProxy<T> : ISerializerProxy<T>
        {
            private readonly ISerializerProxy _inner;

            public SerializerProxy(ISerializerProxy inner)
            {
                _inner = inner;
            }

            public void WriteObject(Stream stream, T graph) => _inner.WriteObject(stream, graph);

            public T ReadObject(Stream stream) => (T)_inner.ReadObject(stream);
        }
    }
}
