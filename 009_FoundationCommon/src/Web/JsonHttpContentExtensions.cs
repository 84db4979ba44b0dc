/*
 * Extensions that read an HttpContent body as JSON into a T, using either a serializer chosen for
 * T or one the caller supplies.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Serialization;
using JetBrains.Annotations;

namespace Foundation.Common.Web
{
	public static class JsonHttpContentExtensions
    {
        public static async Task<T> ReadAsJsonAsync<T>(
            [NotNull] this HttpContent httpContent)
        {
            return await httpContent.ReadAsJsonAsync(ObjectFormatter.GetSerializer<T>(MarkupType.Json)).ConfigureAwait(false);
        }

        public static async Task<T> ReadAsJsonAsync<T>(
           [NotNull] this HttpContent httpContent,
           [NotNull] ISerializerProxy<T> serializer)
        {
            Check.NotNull(httpContent, nameof(httpContent));
            Check.NotNull(serializer, nameof(serializer));

            // The body stream is disposed as soon as ReadObject returns, so the serializer must
            // read everything it needs before returning.
            using (var stream = await httpContent.ReadAsStreamAsync().ConfigureAwait(false))
            {
                return serializer.ReadObject(stream);
            }
        }
	}
}
