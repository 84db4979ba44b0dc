/*
 * Estimates network availability by running three probes in parallel and reporting the fraction
 * that passed, together with one record per probe. The probes check for a primary local adapter,
 * send an HTTP request that expects 204 No Content to detect a captive portal, and make an HTTPS
 * request whose certificate validation decides success. Probe domains start from the defaults and
 * are replaced with each configuration the discoverer publishes after Initialize subscribes.
 * Arrays from the quirk container take precedence when present. Dispose ends the subscription.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.Diagnostics;
using Foundation.Common.Extensions;
using Foundation.Common.Networking;
using Foundation.Common.Reactive;
using Foundation.Composition;
using Foundation.Networking;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Reachability;
using Foundation.Vpn.Reporting.Events;
using NLog;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.Reporting
{
    internal sealed class NetworkAvailability : IInitializable, IDisposable
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used as HttpClient.Timeout by both HTTP probes. When it expires the request is canceled
        /// while the caller's token is not, which the catch blocks record as "Timeout".
        /// </summary>
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(value: 3.0d);
        /// <summary>
        /// Supplies the "CaptiveDomains" and "HttpsDomains" overrides that the URI properties read,
        /// and whose presence the probes log as a warning.
        /// </summary>
        private static readonly QuirkContainer _settingContainer =
            Quirks.Instance["Networking"]["DisposableHttpClient"];
        private readonly INetworkInterfaceCatalog _networkInterfaceCatalog;
        private readonly IServiceConfigurationDiscoverer<ReachabilityDomains> _reachabilityDomainsDiscoverer;
        /// <summary>
        /// Test adds one record per entry in this order, so the order of the records in its
        /// collection follows this array.
        /// </summary>
        private readonly Func<INetworkAvailabilityTest, CancellationToken, Task<bool>>[] _tests;
        private readonly DisposableBag _disposables;
        /// <summary>
        /// Fallback lists, filled from the defaults in the constructor and replaced by
        /// OnConfigurationChanged.
        /// </summary>
        private IReadOnlyList<Uri> _captiveUris;
        private IReadOnlyList<Uri> _httpsUris;

        public NetworkAvailability(
            [NotNull] INetworkInterfaceCatalog networkInterfaceCatalog,
            [NotNull] IServiceConfigurationDiscoverer<ReachabilityDomains> reachabilityDomainsDiscoverer)
        {
            Check.NotNull(networkInterfaceCatalog, nameof(networkInterfaceCatalog));
            Check.NotNull(reachabilityDomainsDiscoverer, nameof(reachabilityDomainsDiscoverer));

            _networkInterfaceCatalog = networkInterfaceCatalog;
            _reachabilityDomainsDiscoverer = reachabilityDomainsDiscoverer;

            _tests = new Func<INetworkAvailabilityTest, CancellationToken, Task<bool>>[]
            {
                localNetworkAdapterTest,
                captivePortalTest,
                HttpsTest
            };

            _disposables = new DisposableBag(1);

            _captiveUris = ReachabilityDomains.Default.CaptiveDomains.ToReadOnlyList();
            _httpsUris = ReachabilityDomains.Default.CertificateDomains.ToReadOnlyList();
        }

        private IReadOnlyList<Uri> CaptivePortalUris
        {
            // The quirk array is read on every access and wins whenever its value is non-null.
            // Otherwise the last configured list is used. The setter writes only the fallback
            // field, so a quirk override stays in force.
            get => _settingContainer.Get<Uri[]>(key: "CaptiveDomains").Value?.AsReadOnly() ?? _captiveUris;
            set => _captiveUris = value;
        }

        private IReadOnlyList<Uri> HttpsUris
        {
            get => _settingContainer.Get<Uri[]>(key: "HttpsDomains").Value?.AsReadOnly() ?? _httpsUris;
            set => _httpsUris = value;
        }

        public void Initialize()
        {
            // The subscription is kept in the bag so Dispose stops updates. Until this runs, only
            // the defaults and quirks are used.
            _disposables.Add(_reachabilityDomainsDiscoverer.GetObservable().Subscribe(onNext: OnConfigurationChanged));
        }

        /// <summary>
        /// Runs all probes concurrently and divides the number of passes by the probe count. For
        /// example, an adapter is found, the portal check gets 204 and the HTTPS certificate is
        /// invalid: 2 of 3 pass, giving about 0.667.
        /// </summary>
        public async Task<(double Ratio, IContractCollection<INetworkAvailabilityTest> Tests)> Test(
            CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var data = DataContract.CreateCollection<INetworkAvailabilityTest>();

            // Records are created on the calling thread before any task starts, so each probe
            // fills only its own record and the collection order is fixed.
            var tests = _tests
                .Select(x => new { Method = x, Output = data.Add() })
                .Select(x => Task.Run(() => x.Method.Invoke(x.Output, cancellationToken), cancellationToken))
                .ToArray();

            double result = 0;

            try
            {
                var outputs = await Task.WhenAll(tasks: tests).ConfigureAwait(continueOnCapturedContext: false);

                result = (double)outputs.Count(predicate: x => x) / outputs.Length;
            }
            catch (OperationCanceledException)
            {
                _logger.Debug(message: "NetworkAvailability test was cancelled.");
                throw;
            }
            catch (Exception x)
            {
                ExceptionPolicy.ReportException(exception: x);
            }

            return (result, data);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        /// <summary>
        /// Maps the adapter type to a report label. For example, Wwanpp gives "MobileBroadband",
        /// and Loopback falls through to "Other".
        /// </summary>
        private static string FormatType(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Ethernet:
                    return "LocalArea";

                case NetworkInterfaceType.Wireless80211:
                    return "Wireless";

                case NetworkInterfaceType.Wman:
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2:
                    return "MobileBroadband";

                default:
                    return "Other";
            }
        }

        /// <summary>
        /// Replaces the fallback lists only. Quirk arrays, when set, still take precedence through
        /// the property getters.
        /// </summary>
        private void OnConfigurationChanged(ReachabilityDomains configuration)
        {
            CaptivePortalUris = configuration.CaptiveDomains.ToReadOnlyList();
            HttpsUris = configuration.CertificateDomains.ToReadOnlyList();
        }

        /// <summary>
        /// Passes only on 204 No Content. Any other status, such as a 200 page served by a portal,
        /// is recorded as "CaptivePortalDetected" and returns false.
        /// </summary>
        private async Task<bool> captivePortalTest(INetworkAvailabilityTest output, CancellationToken cancellationToken)
        {
            if (_settingContainer.Contains(key: "CaptiveDomains"))
            {
                _logger.Warn(message: "Using captive portal domain from Quirks.");
            }

            var domain = CaptivePortalUris.Shuffle()[0];
            // Type and Url are set before any request, so the record identifies the probe even
            // when it fails.
            output.Type = "Captive";
            output.Url = domain;

            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = DefaultTimeout;

                    cancellationToken.ThrowIfCancellationRequested();

                    // Only the status code is needed, so the call returns once headers arrive
                    // instead of reading the body.
                    using (var response =
                        await client.GetAsync(requestUri: domain, completionOption: HttpCompletionOption.ResponseHeadersRead,
                                cancellationToken: cancellationToken)
                            .ConfigureAwait(continueOnCapturedContext: false))
                    {
                        bool result = response.StatusCode == System.Net.HttpStatusCode.NoContent;
                        output.Result = result ? "NoCaptivePortalDetected" : "CaptivePortalDetected";
                        return result;
                    }
                }
            }
            catch (TaskCanceledException)
            {
                // Cancellation caused by the caller's token propagates. Otherwise the cancellation
                // came from the client timeout.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw;
                }

                _logger.Error(message: "HttpRequest timed out. Uri:", args: domain);
                output.Result = "Timeout";
            }
            catch (HttpRequestException x)
            {
                _logger.Error(exception: x, message: "HttpRequest failed. Uri: {uri}", args: domain);
                output.Result = "LocalNetworkUnavailable";
            }
            catch (Exception x)
            {
                ExceptionPolicy.ReportException(exception: x, extra: new Dictionary<string, object>
                {
                    ["uri"] = domain
                });
                output.Result = "Error";
            }

            // Every path that reaches here is a failure, so the probe does not count toward the
            // ratio.
            return false;
        }

        /// <summary>
        /// Success is decided inside the certificate validation callback, not by the response
        /// status. The callback writes "Detected" or "NotDetected" during the handshake, and
        /// TrySetResult only fills Result when the callback never ran. For example, if a
        /// certificate is rejected and the request then throws HttpRequestException, "NotDetected"
        /// is kept.
        /// </summary>
        private async Task<bool> HttpsTest(INetworkAvailabilityTest output, CancellationToken cancellationToken)
        {
            // Keeps a verdict already written by the callback from being overwritten by a later
            // failure label.
            void TrySetResult(string value)
            {
                if (output.Result == null)
                {
                    output.Result = value;
                }
            }

            if (_settingContainer.Contains(key: "HttpsDomains"))
            {
                _logger.Warn(message: "Using http domains from Quirks.");
            }

            var domain = HttpsUris.Shuffle()[0];
            output.Url = domain;
            output.Type = "Https";
            bool result = false;

            // The callback captures result and output, so the outcome of the handshake reaches
            // both the record and the return value.
            var handler = new WebRequestHandler
            {
                ServerCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) =>
                    {
                        result = sslPolicyErrors == SslPolicyErrors.None;

                        output.Result = result ? "Detected" : "NotDetected";

                        return result;
                    }
            };

            cancellationToken.ThrowIfCancellationRequested();

            // With disposeHandler set to true, the handler is disposed together with the client.
            using (var client = new HttpClient(handler: handler, disposeHandler: true))
            {
                client.Timeout = DefaultTimeout;

                HttpResponseMessage response = null;

                try
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    response = await client.GetAsync(requestUri: domain,
                            completionOption: HttpCompletionOption.ResponseHeadersRead,
                            cancellationToken: cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }
                catch (OperationCanceledException)
                {
                    // Same split as the captive probe: caller cancellation is rethrown, while a
                    // timeout is recorded.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw;
                    }

                    _logger.Error(message: "HttpRequest timed out. Uri:", args: domain);
                    TrySetResult("Timeout");
                }
                catch (HttpRequestException x)
                {
                    _logger.Error(exception: x, message: "HttpRequest failed. Uri: {uri}", args: domain);
                    TrySetResult("LocalNetworkUnavailable");
                }
                catch (ConfigurationErrorsException x)
                {
                    _logger.Error(x, "Cannot get proxy settings.");
                    TrySetResult("LocalNetworkUnavailable");
                }
                catch (Exception x)
                {
                    ExceptionPolicy.ReportException(exception: x, extra: new Dictionary<string, object>
                    {
                        ["uri"] = domain
                    });
                    TrySetResult("Error");
                }
                finally
                {
                    // The response is released on every path, and an ObjectDisposedException here
                    // is logged rather than thrown.
                    try
                    {
                        response?.Dispose();
                    }
                    catch (ObjectDisposedException ex)
                    {
                        _logger.Error(exception: ex,
                            message: "Could not dispose the {type}.",
                            args: "HttpResponse");
                    }
                }
            }

            // Reflects only the certificate check. A timeout after a successful handshake still
            // returns true, with Result left as "Detected".
            return result;
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. It passes exactly when the catalog
        /// reports a primary interface.
        /// </summary>
        private Task<bool> localNetworkAdapterTest(INetworkAvailabilityTest output,
            CancellationToken cancellationToken)
        {
            var returnValue =
                _networkInterfaceCatalog.TryGetCurrentPrimaryNetworkInterface(networkInterface: out var networkInterface);

            // A cancellation seen here throws before anything is written to the record.
            cancellationToken.ThrowIfCancellationRequested();

            output.Type = "HasLocalNetworkAdapter";
            // A missing interface gets the same "Other" label as an unrecognized adapter type, so
            // only the returned bool tells the two apart.
            output.Result = returnValue ? FormatType(type: networkInterface.NetworkInterfaceType) : "Other";

            cancellationToken.ThrowIfCancellationRequested();

            return Task.FromResult(result: returnValue);
        }
    }
}
