/*
 * Fetches the current server load over HTTP as a percentage. The constructor opens a channel to
 * the URL held by the parameters object, with a 15-second timeout, and subscribes to that object's
 * URL-change event so later requests follow the new address. Dispose undoes both. GetServerLoad
 * sends a GET, optionally with Basic credentials, reads the JSON "Load" field and caps it at 100.
 * Any failure or unparsable value instead returns RandomHelpers.Next(30, 50).
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Extensions;
using Foundation.Common.Web;
using Newtonsoft.Json;
using NLog;

namespace Foundation.Vpn.ServerLoad
{
    [PublicAPI]
    public sealed class ServerLoadChecker : IServerLoadChecker, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly HttpChannel channel;

        public ServerLoadChecker(IServerLoadParameters serverLoadParameters, IHttpChannelFactory channelFactory)
        {
            Check.NotNull(serverLoadParameters, nameof(serverLoadParameters));
            Check.NotNull(channelFactory, nameof(channelFactory));

            ServerLoadParameters = serverLoadParameters;

            var url = ServerLoadParameters.ServerLoadUrl;

            channel = channelFactory.Create(url, new ChannelParameters
            {
                Timeout = TimeSpan.FromSeconds(15)
            });

            // Subscribes only after the channel exists, because the handler calls into the
            // channel.
            ServerLoadParameters.ServerLoadUriChanged += ServerLoadUriChangedHandler;
        }

        public IServerLoadParameters ServerLoadParameters { get; }

        public void Dispose()
        {
            ServerLoadParameters.ServerLoadUriChanged -= ServerLoadUriChangedHandler;

            channel.Dispose();
        }

        public async Task<double> GetServerLoad(NetworkCredential credentials)
        {
            Logger.Trace(nameof(GetServerLoad));

            try
            {
                // An empty relative URI makes the request target the channel's base address
                // itself, so an address set by UpdateBaseAddress applies to the next call.
                using (var request = channel.CreateRequest(HttpMethod.Get, new Uri(string.Empty, UriKind.Relative)))
                {
                    if (credentials != null)
                    {
                        AddAuthorizationHeader(request, credentials);
                    }

                    var response = await request.Invoke(CancellationToken.None).ConfigureAwait(false);

                    // A non-success status throws here and lands in the catch below, which leads
                    // to the random fallback.
                    response.EnsureSuccessStatusCode();

                    var content = await response.ReadAsJson().ConfigureAwait(false);

                    // A null DTO or null Load makes TryParse fail and fall through to the
                    // fallback. With the invariant culture and thousands allowed, "1,234.5" parses
                    // to 1234.5, which the next line caps to 100.
                    if (double.TryParse(JsonConvert.DeserializeObject<ServerLoadDto>(content.ToString())?.Load, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var value))
                    {
                        return (value > 100) ? 100 : value;
                    }
                }
            }
            catch
            {
                // This bare catch swallows every exception, so callers never see an error, only a
                // logged message and the fallback value.
                Logger.Error(string.Format(@"Error when receiving server versions from {0} or reading response content", ServerLoadParameters.ServerLoadUrl));
            }

            return RandomHelpers.Next(30, 50);
        }

        private static void AddAuthorizationHeader(HttpChannelRequest c, NetworkCredential e)
        {
            Logger.Trace(@"Adding authorization header for server load check");

            // Follows the Basic scheme, base64 of ASCII "user:password": user "a" with password
            // "b" gives "a:b", which encodes to "YTpi".
            var auth = Convert.ToBase64String(Encoding.ASCII.GetBytes(e.UserName + ':' + e.Password));

            c.WithHeader(@"Authorization", @"Basic " + auth);
        }

        private void ServerLoadUriChangedHandler(object sender, ValueEventArgs<Uri> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "ServerLoadChecker.{0}: {1}", "ServerLoadUriChangedHandler", e.Value);

            // Rebases the shared channel, so later GetServerLoad calls reach the new URL.
            channel.UpdateBaseAddress(e.Value);
        }
    }
}
