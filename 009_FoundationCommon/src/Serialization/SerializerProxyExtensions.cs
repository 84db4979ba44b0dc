/*
 * Lets an ISerializerProxy work on byte arrays by wrapping them in a stream from
 * MemoryStreamManager, which is disposed after each call.
 */
namespace Foundation.Common.Serialization
{
    using Annotations;
    using Common.IO;

    public static class SerializerProxyExtensions
    {
        public static byte[] WriteObject(this ISerializerProxy serializer, object graph)
        {
            Check.NotNull(serializer, nameof(serializer));
            using var stream = MemoryStreamManager.GetStream();
            serializer.WriteObject(stream, graph);
            // ToArray copies the written bytes, so the result stays valid after the stream is
            // disposed.
            return stream.ToArray();
        }

        public static object ReadObject(this ISerializerProxy serializer, byte[] bytes)
        {
            Check.NotNull(serializer, nameof(serializer));
            Check.NotNull(bytes, nameof(bytes));

            using var stream = MemoryStreamManager.GetStream(bytes);
            return serializer.ReadObject(stream);
        }
    }
}
