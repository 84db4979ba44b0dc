// Stands in for the servers the client reaches over HTTP, on loopback (127.0.0.1):
// - the backend API (017 Foundation.UnifiedApi): protobuf messages of the program's own Rpc classes,
//   POSTed to {base}/{version}/{key}/{resource} and AES-encrypted as AesRequestContentFilter does;
//   it answers sign in/up/out, device linking, subscription status and configuration, bandwidth,
//   VPN authentication and service discovery from the data it keeps (a device link waits for the
//   e-mail's link being opened: GET /confirm-link?email={address}); an account's status counts the
//   devices linked to it, of a maximum of DevicesMax. Every purchase and subscription answer is
//   unpaid, unless a test's own call (SetPremium) says otherwise; the products' pages are on loopback;
// - the service discovery of 018 (WebApiDiscoverySource): POST /api/v2/discover/vpn/content with the
//   asked section keys as JSON; each section it keeps (DiscoverySections) is answered with the
//   parameters it was asked with, the others are left out (the bandwidth section turns the daily limit on);
// - the update server: GET /updates/windows_update_v1 is the update configuration the updater reads
//   (latest version, address and MD5 of the folder's installer.exe), GET /updates/{file} a file of
//   the folder it is given;
// - the trackers (GPR event batches, Google Analytics hits, Kochava posts, crash reports): every
//   other POST is recorded under its first path segment, read back with GET /_records/{kind};
//   a Kochava post is answered {"success":1}, as the tracker tells a track it took.
// Start: mono stubs/Backend/bin/Debug/net48/Backend.exe [port] [files folder] (or VELBELOR_BACKEND_PORT,
// default 5080 as the updater's App.config; VELBELOR_BACKEND_FILES; VELBELOR_BACKEND_UPDATE_VERSION).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Foundation.UnifiedApi.Rpc;
using Google.Protobuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UY3BiEArlp6B4GPt9k;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Velbelor.Tests")]

namespace Velbelor.Stubs.Backend
{
	internal sealed class BackendServer : IDisposable
	{
		// The key AesRequestContentFilter encrypts with.
		private static readonly byte[] AesKey = Convert.FromBase64String("AesKeyPlaceholderAesKeyPlaceholderAesKeyPla=");

		private readonly HttpListener _listener = new HttpListener();
		private readonly Dictionary<string, Func<IMessage, IMessage>> _handlers = new Dictionary<string, Func<IMessage, IMessage>>();
		private readonly Dictionary<string, MessageParser> _parsers = new Dictionary<string, MessageParser>();
		private readonly ConcurrentDictionary<string, string> _tokenEmails = new ConcurrentDictionary<string, string>();
		private readonly ConcurrentDictionary<string, bool> _premium = new ConcurrentDictionary<string, bool>();
		private readonly ConcurrentDictionary<string, DeviceInfo> _links = new ConcurrentDictionary<string, DeviceInfo>();
		// The account e-mail each device (its hash) is linked to.
		private readonly ConcurrentDictionary<string, string> _deviceEmails = new ConcurrentDictionary<string, string>();
		private readonly string _files;

		public BackendServer(int port, string files = null)
		{
			_files = files;
			BaseAddress = new Uri($"http://127.0.0.1:{port}/");
			_listener.Prefixes.Add(BaseAddress.ToString());
			Handle<SigninRequest>(r => SignedIn(r.DeviceInfo, r.Login, (s, u, t) => new SigninResponse { ResponseStatus = s, UserStatus = u, Token = t, JWT = "jwt-" + t, JWTRefresh = "refresh-" + t }));
			Handle<SignupRequest>(r => SignedIn(r.DeviceInfo, r.Login, (s, u, t) => new SignupResponse { ResponseStatus = s, UserStatus = u, Token = t }));
			Handle<SigninWithTokenRequest>(r => SignedIn(r.DeviceInfo, EmailOf(r.Token), (s, u, t) => new SigninWithTokenResponse { ResponseStatus = s, UserStatus = u, Token = t }));
			Handle<SignoutRequest>(r => { _deviceEmails.TryRemove(r.DeviceInfo.Hash, out _); var t = NewToken(null); return new SignoutResponse { ResponseStatus = Ok(), UserStatus = StatusOf(t), Token = t }; });
			Handle<StatusRequest>(r => { var t = TokenOf(r.DeviceInfo); return new StatusResponse { ResponseStatus = Ok(), UserStatus = StatusOf(t), Token = t }; });
			Handle<BNLinkRequest>(r => { if (r.Email.Contains("@")) _links[r.Email] = r.DeviceInfo; return new BNLinkResponse { ResponseStatus = EmailStatus(r.Email), LinkStatus = r.Email.Contains("@") ? BNLinkResponse.Types.LinkStatus.Accepted : BNLinkResponse.Types.LinkStatus.BadRequest }; });
			Handle<Vpn360MagicLinkRequest>(r => new Vpn360MagicLinkResponse { ResponseStatus = EmailStatus(r.Email), LinkStatus = r.Email.Contains("@") ? Vpn360MagicLinkResponse.Types.LinkStatus.Accepted : Vpn360MagicLinkResponse.Types.LinkStatus.BadRequest });
			Handle<ConfigRequest>(r => new ConfigResponse { ResponseStatus = Ok(), ChatUrl = BaseAddress + "chat", Products = { new ConfigResponse.Types.Product { Id = "monthly", Title = "1 month", DurationUnit = ConfigResponse.Types.Product.Types.DurationUnit.Month, DurationUnitsNum = 1, Currency = "USD", PriceTotal = "9.99", LinkToWeb = BaseAddress + "purchase/monthly" }, new ConfigResponse.Types.Product { Id = "monthlytrial", Title = "7 days free", DurationUnit = ConfigResponse.Types.Product.Types.DurationUnit.Month, DurationUnitsNum = 1, Currency = "USD", PriceTotal = "9.99", IsOptinTrial = true, LinkToWeb = BaseAddress + "purchase/monthlytrial" } }, ConfigWindows = new ConfigWindows { Experiments = { Experiments.Select(e => new KeyValue { Key = e.Key, Value = e.Value }) } } });
			Handle<BandwidthRequest>(r => new BandwidthResponse { ResponseStatus = Ok(), SoftLimitBytes = (ulong)DailyLimitBytes, BandwidthStatus = Bandwidth(), Last24Hours = { new KeyValue { Key = "_Timestamp_" + Now, Value = UsedBytes.ToString() } } });
			Handle<BandwidthLimitReachedRequest>(r => new BandwidthLimitReachedResponse { ResponseStatus = Ok(), BandwidthStatus = Bandwidth() });
			Handle<VPNAuthRequest>(r => { var t = TokenOf(r.DeviceInfo); return new VPNAuthResponse { ResponseStatus = Ok(), JWT = "vpn-" + t, AuthMethod = VPNAuthResponse.Types.AuthMethod.Elite, UserStatus = StatusOf(t) }; });
			Handle<SDRequest>(r => new SDResponse { ResponseStatus = Ok(), RawData = JsonConvert.SerializeObject(new { country = r.RequestedCountry, servers = new[] { new { host = "127.0.0.1", country = string.IsNullOrEmpty(r.RequestedCountry) ? "US" : r.RequestedCountry } } }) });
			Handle<PurchaseRequest>(r => new PurchaseResponse { ResponseStatus = Ok(), PurchaseStatus = PurchaseResponse.Types.PurchaseStatus.Decline, UserStatus = StatusOf(TokenOf(r.DeviceInfo)) });
			Handle<UpsellPurchaseRequest>(r => new UpsellPurchaseResponse { ResponseStatus = Ok(), Subscription = StatusOf(TokenOf(r.DeviceInfo)) });
			Handle<WinStoreAuthRequest>(r => new WinStoreAuthResponse { ResponseStatus = Ok() });
			Handle<PasswatchRequest>(r => new PasswatchResponse { ResponseStatus = Ok() });
			Handle<ClientNotificationAcknowledgeRequest>(r => new ClientNotificationAcknowledgeResponse { ResponseStatus = Ok() });
			Handle<SetPasswordRequest>(r => new SetPasswordResponse { ResponseStatus = Ok() });
			Handle<RedeemRequest>(r => new RedeemResponse { ResponseStatus = Error(ResponseStatus.Types.Errno.ErrWrongUrl, "Unknown code") });
			Handle<JwtRefreshRequest>(r => new JwtRefreshResponse { ResponseStatus = Ok(), JWT = "jwt-" + TokenOf(r.DeviceInfo), JWTRefresh = r.JWTRefresh });
			Handle<AdaChatConfigRequest>(r => new AdaChatConfigResponse { ResponseStatus = Ok(), AccountChatURL = BaseAddress + "chat" });
		}

		public Uri BaseAddress { get; }

		/// <summary>The name of the update configuration the updater reads (its UpdateConfigUrl).</summary>
		public const string UpdateConfigName = "windows_update_v1";

		/// <summary>The version the update configuration offers.</summary>
		public int UpdateVersion { get; set; } = int.Parse(Environment.GetEnvironmentVariable("VELBELOR_BACKEND_UPDATE_VERSION") ?? "0");

		public long DailyLimitBytes { get; set; } = 500L * 1024 * 1024;

		/// <summary>The seconds until the daily bandwidth is reset.</summary>
		public long ResetSeconds { get; set; } = 86400;

		/// <summary>
		/// Service discovery is answered with an HTTP error status instead of its sections.
		/// </summary>
		public bool DiscoveryFails { get; set; }

		/// <summary>
		/// The resources of the discovery sections the stand-in answers, by section key.
		/// </summary>
		public ConcurrentDictionary<string, JToken> DiscoverySections { get; } = new ConcurrentDictionary<string, JToken>
		{
			["virtual_locations"] = JToken.Parse("{'location_list':[{'code':'us','available':true,'sublocations':[{'code':'usnyc','available':true}]},{'code':'de','available':true},{'code':'uk','available':false}]}"),
			["update"] = JToken.Parse("{'update-check-interval':3600,'thumbprints':[]}"),
			["latency"] = JToken.Parse("{'enabled':true,'pings':3,'warmup_pings':1,'check_interval':1800000}"),
			["google_analytics"] = JToken.Parse("{'enabled':true,'events_cap':500,'tracking_id':'UA-00000000-1'}"),
			// The daily limit counts while the limit of a status is at most the threshold (1 GiB).
			["bandwidth"] = JToken.Parse("{'enable':true,'threshold':1073741824,'timeout':30000}"),
		};

		public long UsedBytes { get; set; }

		/// <summary>The devices an account may link (its status's DevicesMax).</summary>
		public int DevicesMax { get; set; } = 5;

		/// <summary>The experiments of the subscription configuration (key, JSON value), as the client's feature hints.</summary>
		public ConcurrentDictionary<string, string> Experiments { get; } = new ConcurrentDictionary<string, string>();

		/// <summary>The device information of every API request, in order.</summary>
		public ConcurrentQueue<DeviceInfo> Devices { get; } = new ConcurrentQueue<DeviceInfo>();

		/// <summary>The resource (last path part) every API request was posted to, in order.</summary>
		public ConcurrentQueue<string> Resources { get; } = new ConcurrentQueue<string>();

		/// <summary>Tracker posts by kind (first path segment).</summary>
		public ConcurrentDictionary<string, ConcurrentQueue<string>> Records { get; } = new ConcurrentDictionary<string, ConcurrentQueue<string>>();

		/// <summary>A request type answered with an HTTP error status instead of a message.</summary>
		public Type FailWithHttpStatus { get; set; }

		/// <summary>The test's own call that makes an account paid.</summary>
		public void SetPremium(string email, bool premium) => _premium[email] = premium;

		/// <summary>The link of the e-mail a device link (BNLink) sent is opened: the device now signs in as that account.</summary>
		private bool ConfirmLink(string email)
		{
			if (!_links.TryRemove(email, out var device)) return false;
			_tokenEmails[device.Token] = email;
			_deviceEmails[device.Hash] = email;
			return true;
		}

		public void Start()
		{
			_listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "Backend stand-in" }.Start();
		}

		public void Dispose() => _listener.Close();

		private static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		private void Handle<T>(Func<T, IMessage> handler) where T : IMessage<T>, IRequestMessage, new()
		{
			var resource = new T().Resource;
			_parsers[resource] = new MessageParser<T>(() => new T());
			_handlers[resource] = m => handler((T)m);
		}

		private IMessage SignedIn(DeviceInfo device, string email, Func<ResponseStatus, UserStatus, string, IMessage> answer)
		{
			if (string.IsNullOrEmpty(email) || !email.Contains("@")) return answer(Error(ResponseStatus.Types.Errno.ErrWrongUrl, "Invalid email"), null, device.Token);
			var token = NewToken(email);
			_deviceEmails[device.Hash] = email;
			return answer(Ok(), StatusOf(token), token);
		}

		private string NewToken(string email)
		{
			var token = Guid.NewGuid().ToString("N");
			_tokenEmails[token] = email ?? string.Empty;
			return token;
		}

		private string TokenOf(DeviceInfo device) => device != null && _tokenEmails.ContainsKey(device.Token) ? device.Token : NewToken(null);

		private string EmailOf(string token) => token != null && _tokenEmails.TryGetValue(token, out var email) ? email : null;

		private UserStatus StatusOf(string token)
		{
			var email = EmailOf(token) ?? string.Empty;
			var paid = _premium.TryGetValue(email, out var p) && p;
			// An anonymous account is the asking device's own.
			var used = email.Length == 0 ? 1 : _deviceEmails.Values.Count(e => e == email);
			var status = new UserStatus { Login = email, IsAnonymous = email.Length == 0, DevicesUsed = used, DevicesMax = DevicesMax };
			if (paid) status.Packages.Add(new Package { ExpirationTime = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(DateTime.UtcNow.AddDays(30)), Id = Package.Types.Id.Premium });
			return status;
		}

		private BandwidthStatus Bandwidth() => new BandwidthStatus { ConsumedBytes = UsedBytes, LimitBytes = DailyLimitBytes, IsLimitReached = UsedBytes >= DailyLimitBytes, PeriodDurationSeconds = 86400, ResetSecondsTimestamp = Now + ResetSeconds, ResetSecondsRemaining = ResetSeconds };

		private static ResponseStatus Ok() => new ResponseStatus { Success = true };

		private static ResponseStatus Error(ResponseStatus.Types.Errno code, string message) => new ResponseStatus { ErrorCode = code, ErrorMessage = message };

		private static ResponseStatus EmailStatus(string email) => email.Contains("@") ? Ok() : Error(ResponseStatus.Types.Errno.ErrWrongUrl, "Invalid email");

		private void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = _listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(context); }
				catch (Exception x) { Console.Error.WriteLine(x); context.Response.StatusCode = 500; }
				finally { context.Response.Close(); }
			}
		}

		private void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
			byte[] body;
			using (var ms = new MemoryStream()) { request.InputStream.CopyTo(ms); body = ms.ToArray(); }

			if (request.HttpMethod == "GET" && path.StartsWith("/updates/", StringComparison.Ordinal))
			{
				var data = UpdateFile(Path.GetFileName(path));
				if (data == null) { context.Response.StatusCode = 404; return; }
				Write(context, data);
				return;
			}
			if (request.HttpMethod == "GET" && path == "/ip-api/json")
			{
				// The IP lookup answers with the address the request came from; loopback and private
				// addresses have no location, as the lookup service reports them.
				var address = request.RemoteEndPoint.Address.ToString();
				Write(context, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { status = "fail", message = "reserved range", query = address })));
				return;
			}
			if (request.HttpMethod == "POST" && path == "/api/v2/discover/vpn/content")
			{
				if (DiscoveryFails) { context.Response.StatusCode = 503; return; }
				// The names of a section's parameters and resources are the client's hidden strings;
				// the stand-in asks the same stand-in table the client does.
				var sections = new JObject();
				foreach (var asked in JObject.Parse(Encoding.UTF8.GetString(body)).Properties())
				{
					if (DiscoverySections.TryGetValue(asked.Name, out var resources))
						sections[asked.Name] = new JObject { [nCP5vtxT3QjsSeuiK3.xuCtsHmOK(6804)] = asked.Value, [nCP5vtxT3QjsSeuiK3.xuCtsHmOK(6962)] = resources.DeepClone() };
				}
				Write(context, Encoding.UTF8.GetBytes(new JObject { ["sections"] = sections }.ToString(Formatting.None)));
				return;
			}
			if (request.HttpMethod == "GET" && path == "/confirm-link")
			{
				// The link of the e-mail a device link sent; not found when no device waits for that address.
				if (!ConfirmLink(request.QueryString["email"] ?? string.Empty)) context.Response.StatusCode = 404;
				return;
			}
			if (request.HttpMethod == "GET" && path.StartsWith("/_records/", StringComparison.Ordinal))
			{
				var kind = path.Substring("/_records/".Length);
				Write(context, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Records.TryGetValue(kind, out var list) ? list.ToArray() : new string[0])));
				return;
			}

			// An API call ends in /{key}/{resource}; the longest resource that fits wins.
			var resource = _handlers.Keys.Where(r => path.EndsWith("/" + r, StringComparison.Ordinal)).OrderByDescending(r => r.Length).FirstOrDefault();
			// The key is the hex of the 16 bytes AesRequestContentFilter derives.
			var rest = resource == null ? null : path.Substring(0, path.Length - resource.Length - 1);
			var key = rest == null ? null : rest.Substring(rest.LastIndexOf('/') + 1);
			if (request.HttpMethod != "POST" || key == null || key.Length != 32 || !key.All(Uri.IsHexDigit))
			{
				var kind = path.Trim('/').Split('/')[0];
				Records.GetOrAdd(kind, _ => new ConcurrentQueue<string>()).Enqueue(request.Url.PathAndQuery + "\n" + Encoding.UTF8.GetString(body));
				if (kind == "kochava") Write(context, Encoding.UTF8.GetBytes("{\"success\":1}"));
				else context.Response.StatusCode = 204;
				return;
			}

			using (var aes = Aes(key))
			{
				var message = _parsers[resource].ParseFrom(Transform(body, aes.CreateDecryptor()));
				var device = ((IRequestMessage)message).DeviceInfo;
				Devices.Enqueue(device);
				Resources.Enqueue(resource);
				if (FailWithHttpStatus == message.GetType()) { context.Response.StatusCode = 503; return; }
				Write(context, Transform(_handlers[resource](message).ToByteArray(), aes.CreateEncryptor()));
			}
		}

		/// <summary>
		/// A file of the files folder; the update configuration the updater reads, unless the folder
		/// holds one, names the folder's installer.exe with its MD5 and UpdateVersion.
		/// </summary>
		private byte[] UpdateFile(string name)
		{
			var file = _files == null ? null : Path.Combine(_files, name);
			if (file != null && File.Exists(file)) return File.ReadAllBytes(file);
			var installer = _files == null ? null : Path.Combine(_files, "installer.exe");
			if (name != UpdateConfigName || installer == null || !File.Exists(installer)) return null;
			string checksum;
			using (var md5 = MD5.Create()) checksum = BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(installer))).Replace("-", string.Empty).ToLowerInvariant();
			var config = new Dictionary<string, object> { ["latest_version"] = UpdateVersion, ["update_url"] = BaseAddress + "updates/installer.exe", ["checksum"] = checksum };
			return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(config));
		}

		private static Aes Aes(string key)
		{
			var aes = System.Security.Cryptography.Aes.Create();
			aes.Key = AesKey;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			using (var md5 = MD5.Create())
			{
				var vector = BitConverter.ToString(md5.ComputeHash(Encoding.ASCII.GetBytes(key))).Replace("-", string.Empty).ToLowerInvariant();
				aes.IV = Encoding.ASCII.GetBytes(vector.Substring(5, aes.BlockSize / 8));
			}
			return aes;
		}

		private static byte[] Transform(byte[] data, ICryptoTransform transform)
		{
			using (transform) return transform.TransformFinalBlock(data, 0, data.Length);
		}

		private static void Write(HttpListenerContext context, byte[] data)
		{
			context.Response.ContentType = "application/octet-stream";
			context.Response.ContentLength64 = data.Length;
			context.Response.OutputStream.Write(data, 0, data.Length);
		}

		public static void Main(string[] args)
		{
			var port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("VELBELOR_BACKEND_PORT") ?? "5080");
			var files = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("VELBELOR_BACKEND_FILES");
			using (var server = new BackendServer(port, files))
			{
				server.Start();
				Console.WriteLine("Backend stand-in listening on " + server.BaseAddress);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
