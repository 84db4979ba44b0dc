/*
 * Fetches the user's IP information from a remote service and raises an event when a different
 * result arrives. The constructor stores the default value and starts a fetch. Update runs on the
 * thread pool and sends a GET request through a client that is created on first use. Only a
 * successful, non-empty response that deserializes is stored, through the property setter, which
 * notifies subscribers. Any failure is logged and the current value is kept.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using Foundation.Common;
using Foundation.Common.Serialization;
using Foundation.Common.Threading;
using Foundation.Common.Web;
using Foundation.Vpn.Common.Runtime;
using NLog;

namespace Velbelor.Windows.Services.UserIPInformation
{
	public interface IUserIPInformationService
	{
		event ValueEventHandler<UserIPInformation> UserIPInformationChanged;
		UserIPInformation UserIPInformation { get; }
		void Update();
	}

	sealed class UserIPInformationService : IUserIPInformationService
	{
		private UserIPInformation _userIPInformation;
		public event ValueEventHandler<UserIPInformation> UserIPInformationChanged;
		private static readonly ILogger Log = LogManager.GetCurrentClassLogger();
 
		private HttpClient _httpClient;

		public UserIPInformationService()
		{
			_userIPInformation = UserIPInformation.Default;
			Update();
		}

		private HttpClient VelbelorClient
		{
			get
			{
				// The client is built on first access and reused for every later Update.
				return _httpClient ?? (_httpClient = CreateHttpClient(new Uri($"https://{VpnSdk.VelbelorFolderServiceApi}")));
			}
		}

		public UserIPInformation UserIPInformation {
			get { return _userIPInformation; }
			private set
			{
				// Equal values raise no event, so repeated identical responses stay silent.
				if (Equals(_userIPInformation, value))
				{
					return;
				}
				_userIPInformation = value;
				OnUserIpAddressChanged(value);
			}
		}

		private static HttpClient CreateHttpClient(Uri uri)
		{
			Check.NotNull(uri, nameof(uri));
			ConfigureServicePoint(uri);
			var result = new HttpClient
			{
				BaseAddress = uri,
				Timeout = TimeSpan.FromSeconds(20)
			};
			ConfigureHttpRequestHeaders(result.DefaultRequestHeaders);
			return result;
		}

		/// <summary>
		/// async void, so callers cannot await completion; the try block below catches exceptions,
		/// which are logged.
		/// </summary>
		public async void Update()
		{
			// The rest of the method continues on a thread-pool thread, so the call from the
			// constructor returns at this await.
			await default(SwitchToThreadPool);
			using (var message = new HttpRequestMessage())
			{
				// No RequestUri is set, so the request targets the client's BaseAddress.
				message.Method = HttpMethod.Get;
				try
				{
					var response = await VelbelorClient.SendAsync(message);
					if (!response.IsSuccessStatusCode)
					{
						Log.Warn(CultureInfo.InvariantCulture, "failed to get user ip information; status code: {0}", response.StatusCode);
						return;
					}
					var data = await response.Content.ReadAsStringAsync();
					if (string.IsNullOrEmpty(data))
					{
						Log.Warn(CultureInfo.InvariantCulture, "failed to get user ip information; no content");
						return;
					}
					var info = ObjectFormatter.FromJson<UserIPInformation>(data);
					if (info == null)
					{
						Log.Warn(CultureInfo.InvariantCulture, "failed to get user ip information; failed to deserialize data: {0}", data);
						return;
					}
					UserIPInformation = info;
				}
				catch (Exception exception)
				{
					Log.Error(exception, "failed to get user ip information");
				}
			}
		}

		private void OnUserIpAddressChanged(UserIPInformation info)
		{
			Check.NotNull(info, nameof(info));
			UserIPInformationChanged?.Invoke(this, new ValueEventArgs<UserIPInformation>(info));
		}

		internal static void ConfigureServicePoint(Uri uri)
		{
			// These settings apply to the ServicePoint for the whole host. Keep-alive probes start
			// after 5000 ms idle and repeat every 1000 ms, and connections are recycled after
			// 60000 ms.
			var sp = ServicePointManager.FindServicePoint(uri);
			sp.ConnectionLimit = 4;
			sp.Expect100Continue = false;
			sp.UseNagleAlgorithm = false;
			sp.SetTcpKeepAlive(true, 5000, 1000);
			sp.ConnectionLeaseTimeout = 60000;
		}

		internal static void ConfigureHttpRequestHeaders(System.Net.Http.Headers.HttpRequestHeaders headers)
		{
			headers.ExpectContinue = false;
			headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue
			{
				NoCache = true,
				NoStore = true,
				NoTransform = true
			};

			var userAgent = HttpHeaderUtility.SystemUserAgent;

			// If the SDK version string fails to parse as an Accept value, only a warning is
			// logged and the header is omitted.
			if (!headers.Accept.TryParseAdd(VpnSdk.VpnSdkVersion))
			{
				Log.Warn(CultureInfo.InvariantCulture, "failed to configure accept { vpn sdk version }; value: {0}", VpnSdk.VpnSdkVersion);
			}
			if (!headers.TryAddWithoutValidation("User-Agent", userAgent))
			{
				Log.Warn(CultureInfo.InvariantCulture, "failed to configure user agent; value: {0}", userAgent);
			}
		}
	}
}
