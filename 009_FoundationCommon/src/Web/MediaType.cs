/*
 * Header values parsed once and shared by reference; JsonHttpContent sets Json as its
 * Content-Type.
 */
using System.Net.Http.Headers;

namespace Foundation.Common.Web
{
	public static class MediaType
	{
		public static readonly MediaTypeWithQualityHeaderValue OctetStream = MediaTypeWithQualityHeaderValue.Parse("application/octet-stream");
        public static readonly MediaTypeWithQualityHeaderValue Json = MediaTypeWithQualityHeaderValue.Parse("application/json");
    }
}
