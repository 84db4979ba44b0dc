/*
 * Fetches the VPN server's version and type over HTTP for a connection that has credentials. The
 * constructor takes the parameters' current server URL and subscribes to their change event, so
 * later requests go to the newest URL; Dispose removes that handler. GetServerVersion makes up to
 * two attempts, each after a one-second pause. Each attempt sends a GET with an Authorization
 * header built from the connection's credentials and maps the JSON body into a ServerVersionInfo.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Serialization;
using NLog;
using Newtonsoft.Json;

namespace Foundation.Vpn.ServerVersion
{
    public sealed class ServerVersionChecker : IServerVersionChecker, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Applied to each per-attempt HttpClient, so one attempt can take up to fifteen seconds
        /// plus its one-second pause.
        /// </summary>
        private static readonly TimeSpan HttpClientTimeout = TimeSpan.FromSeconds(15);
        private readonly IServerVersionCheckParameters _parameters;
        /// <summary>
        /// Overwritten by Parameters_ServerUrlChanged, so each attempt uses whichever URL is
        /// current when its request is built.
        /// </summary>
        private Uri _serverUri;

        public ServerVersionChecker(IServerVersionCheckParameters parameters)
        {
            _parameters = Check.NotNull(parameters, nameof(parameters));
            _serverUri = _parameters.ServerUrl;
            _parameters.ServerUrlChanged += Parameters_ServerUrlChanged;
        }

        public void Dispose()
        {
            _parameters.ServerUrlChanged -= Parameters_ServerUrlChanged;
        }

        public async Task<ServerVersionInfo> GetServerVersion(IVpnConnectionInfo vpnConnectionInfo,
            CancellationToken token)
        {
            Logger.Trace("GetServerVersion");
            // Connection and credentials are checked once, before any attempt, and these
            // exceptions are thrown without a retry.
            if (vpnConnectionInfo == null)
            {
                throw new InvalidOperationException("Not connected");
            }

            if (vpnConnectionInfo.Credentials == null)
            {
                throw new InvalidOperationException("Not authenticated");
            }

            // i counts failed attempts and is advanced only in the catch block; a success returns
            // from inside the loop.
            for (var i = 0; i < 2;)
            {
                try
                {
                    // The pause comes before every attempt, including the first, and ends early
                    // with an exception if the token is cancelled.
                    await Task.Delay(1000, token);
                    token.ThrowIfCancellationRequested();

                    using var httpClient = new HttpClient();
                    httpClient.Timeout = HttpClientTimeout;

                    using var request = new HttpRequestMessage(HttpMethod.Get, _serverUri);

                    var basicCredentials = vpnConnectionInfo.Credentials;

                    // The header parameter is the literal "Version:" prefix, the user name, a
                    // double colon and the password, joined as plain text.
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                        "Version:" + basicCredentials.UserName + "::" + basicCredentials.Password);
                    var response = await httpClient.SendAsync(request, token);
                    token.ThrowIfCancellationRequested();
                    var resultString = await response.Content.ReadAsStringAsync();
                    // The status code only changes what is logged; the body is parsed either way,
                    // so a non-success reply still yields a result if its body deserializes.
                    if (response.IsSuccessStatusCode)
                    {
                        Logger.Debug($"Server returned {response.StatusCode}");
                    }
                    else
                    {
                        Logger.Debug($"Server returned {response.StatusCode} with content {resultString}");
                    }

                    // A JSON null deserializes to null and is turned into an exception, so it
                    // counts as a failed attempt.
                    var info = JsonConvert.DeserializeObject<ServerVersionResponse>(resultString) ??
                               throw new InvalidOperationException();

                    // The Type string is mapped to a ServerType value, and the Version string is
                    // passed through unchanged.
                    return new ServerVersionInfo(info.Version, EnumFormatter<ServerType>.FromString(info.Type));
                }
                catch (OperationCanceledException)
                {
                    // Cancellation, including from the pause, propagates at once and does not use
                    // up the second attempt.
                    throw;
                }
                catch
                {
                    // The first failure raises i to 1 and loops again; the second raises it to 2,
                    // logs the configured URL and rethrows the original exception.
                    if (++i >= 2)
                    {
                        Logger.Error($"GetServerVersion() error {_parameters.ServerUrl}");
                        throw;
                    }
                    // ignored
                }
            }

            throw new InvalidOperationException("Could not get VPN server version");
        }

        /// <summary>
        /// Raised by the parameters whenever the server URL changes; the new URI takes effect from
        /// the next request built.
        /// </summary>
        private void Parameters_ServerUrlChanged(object sender, ValueEventArgs<Uri> e)
        {
            _serverUri = e.Value;
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: {1}", "vpnServerUrl", _serverUri);
        }

        /// <summary>
        /// Shape of the JSON reply body; both fields arrive as strings.
        /// </summary>
        private class ServerVersionResponse
        {
            [DataMember(IsRequired = true)]
            public string Version { get; set; }

            [DataMember(IsRequired = true)]
            public string Type { get; set; }
        }
    }
}
