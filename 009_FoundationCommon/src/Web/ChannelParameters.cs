using System;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Foundation.Common.Web
{
	/// <summary>
	/// Settings of one HttpChannel; the channel keeps its own clone, so later changes to an instance do not reach it.
	/// </summary>
	public sealed class ChannelParameters
	{
		/// <summary>
		/// Per-request time limit (HttpClient's default).
		/// </summary>
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(100);

		/// <summary>
		/// Largest response body buffered, in bytes.
		/// </summary>
		public long MaxPayloadSize { get; set; } = int.MaxValue;

		public MediaTypeWithQualityHeaderValue AcceptedMediaType { get; set; } = MediaType.OctetStream;

		/// <summary>
		/// Idle time after which a pooled connection is closed (ServicePoint's default).
		/// </summary>
		public TimeSpan MaxIdleTime { get; set; } = TimeSpan.FromSeconds(100);

		/// <summary>
		/// Lifetime of a pooled connection; infinite by default.
		/// </summary>
		public TimeSpan MaxConnectionLease { get; set; } = System.Threading.Timeout.InfiniteTimeSpan;

		/// <summary>
		/// Replaces the default certificate check when set.
		/// </summary>
		public Func<X509Certificate, X509Chain, SslPolicyErrors, bool> CertificateValidator { get; set; }

		public AuthenticationHeaderValue AuthorizationHeader { get; set; }

		public ChannelParameters Clone() => (ChannelParameters)MemberwiseClone();
	}
}
