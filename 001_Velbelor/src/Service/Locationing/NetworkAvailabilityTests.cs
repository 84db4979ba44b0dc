/*
 * Builds a network availability report by running three probes one after another and recording
 * each probe's outcome as a string. The first probe finds the local interface used for outbound
 * traffic, the second sends an HTTP request expecting status 204, and the third is a
 * captive-portal check that may judge success by the server's TLS certificate. Each probe is an
 * immutable-looking NetworkTest subclass whose Type and Result are filled in during creation or
 * RunAsync. The score is the fraction of probes that passed, and the tests array is what gets
 * serialized.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Velbelor.Service.Locationing
{
    [DataContract]
    internal class NetworkAvailabilityTests
    {
        double score;

        /// <summary>
        /// Score has no DataMember attribute, so a data contract serializer writes only the tests
        /// array and leaves the score out.
        /// </summary>
        public double Score
        {
            get { return score; }
            set { score = value; }
        }

        [DataMember(Name = "network_availability_tests")]
        public NetworkTest[] Tests { get; set; }

        /// <summary>
        /// Shared shape of every probe: Type is fixed by each subclass constructor through the
        /// protected setter, and Result holds either a status word or, for unexpected errors,
        /// exception text.
        /// </summary>
        [DataContract]
        internal abstract class NetworkTest
        {
            [DataMember(Name = "type")]
            public string Type { get; protected set; }

            [DataMember(Name = "result")]
            public string Result { get; set; }
        }

        /// <summary>
        /// A private constructor means a report can only come from RunAsync, which always fills
        /// Tests and normalizes Score.
        /// </summary>
        private NetworkAvailabilityTests() { }

        /// <summary>
        /// The probes run in sequence, not in parallel, so the worst case is roughly both
        /// three-second HTTP timeouts added together.
        /// </summary>
        public async static Task<NetworkAvailabilityTests> RunAsync()
        {
            NetworkAvailabilityTests availability = new NetworkAvailabilityTests();
            List<NetworkTest> tests = new List<NetworkTest>();

            LocalIpAddressTest result = new LocalIpAddressTest();
            // Any result other than Disabled counts as a pass, including Unknown for an
            // unrecognized interface type.
            if (result.Result != "Disabled")
            {
                availability.Score++;
            }
            tests.Add(result);

            GoogleConnectivityTest result2 = await GoogleConnectivityTest.RunAsync();
            if (result2.Result == "Success")
            {
                availability.Score++;
            }
            tests.Add(result2);

            AppleCaptivePortalTest result3 = await AppleCaptivePortalTest.RunAsync();
            if (result3.Result == "Success")
            {
                availability.Score++;
            }
            tests.Add(result3);

            availability.Tests = tests.ToArray();
            // Score is used as a counter until here and is then turned into a ratio; for example,
            // two passing probes give 2 / 3.0 = 0.666..., which rounds to 0.67.
            availability.Score = Math.Round(availability.Score / 3.0, 2);
            return availability;
        }

        [DataContract]
        private class LocalIpAddressTest : NetworkTest
        {
            /// <summary>
            /// The probe runs synchronously inside the constructor, so creating the object performs
            /// the check.
            /// </summary>
            public LocalIpAddressTest()
            {
                Type = "LocalIpAddress";
                Result = GetConnectionType();
            }

            static string GetConnectionType()
            {
                try
                {

                    // Connecting a UDP socket sends no packet, but the OS chooses a route and
                    // binds a local address, which is then read back. With no usable route the
                    // constructor throws, and the catch reports Disabled.
                    using (UdpClient socket = new UdpClient("203.0.113.1", 1))
                    {
                        IPAddress ipAddress = ((IPEndPoint)socket.Client.LocalEndPoint).Address;

                        foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                        {
                            // Tunnel and loopback interfaces are skipped, so an address that
                            // belongs only to them falls through to Disabled.
                            if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                                networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                            {
                                foreach (UnicastIPAddressInformation unicastIPAddressInformation in networkInterface.GetIPProperties().UnicastAddresses)
                                {
                                    // The first non-tunnel, non-loopback interface that owns the
                                    // bound address decides the result.
                                    if (unicastIPAddressInformation.Address.Equals(ipAddress))
                                    {
                                        return GetConnectionTypeName(networkInterface.NetworkInterfaceType);
                                    }
                                }
                            }
                        }

                        return "Disabled";
                    }
                }
                catch
                {
                    return "Disabled";
                }
            }

            static string GetConnectionTypeName(NetworkInterfaceType interfaceType)
            {
                // Wman, Wwanpp and Wwanpp2 are all reported as CellularData; any other type, such
                // as a virtual adapter, maps to Unknown.
                switch (interfaceType)
                {
                    case NetworkInterfaceType.Ethernet:
                        {
                            return "Ethernet";
                        }
                    case NetworkInterfaceType.Wireless80211:
                        {
                            return "WiFi";
                        }
                    case NetworkInterfaceType.Wman:
                    case NetworkInterfaceType.Wwanpp:
                    case NetworkInterfaceType.Wwanpp2:
                        {
                            return "CellularData";
                        }
                    default:
                        {
                            return "Unknown";
                        }
                }
            }
        }

        [DataContract]
        private class GoogleConnectivityTest : NetworkTest
        {
            static readonly string[] Urls = new string[]
            {
                "https://www.google.com/generate_204",
                "http://connectivitycheck.gstatic.com/generate_204",
                "http://connectivitycheck.android.com/generate_204",
                "http://clients3.google.com/generate_204",
                "http://play.googleapis.com/generate_204"
            };

            /// <summary>
            /// System.Random is not thread-safe, and this static instance is shared by concurrent
            /// RunAsync calls, so each draw is taken under a lock on it.
            /// </summary>
            static readonly System.Random UrlRandom = new System.Random();

            private GoogleConnectivityTest()
            {
                Type = "GooglePort80";
            }

            public async static Task<GoogleConnectivityTest> RunAsync()
            {
                var result = new GoogleConnectivityTest();
                lock (UrlRandom)
                {
                    result.Url = Urls[UrlRandom.Next(Urls.Length)];
                }

                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        // A fresh client per run with a three-second limit; when HttpClient's
                        // timeout expires it surfaces as TaskCanceledException, which is reported
                        // as Timeout.
                        httpClient.Timeout = TimeSpan.FromSeconds(3);

                        HttpResponseMessage response = await httpClient.GetAsync(result.Url);

                        // Only 204 No Content counts; any other status, such as a 200 page served
                        // by an intercepting network, is reported as Failure.
                        result.Result = response.StatusCode == System.Net.HttpStatusCode.NoContent
                            ? "Success"
                            : "Failure";
                    }
                }
                catch (TimeoutException)
                {
                    result.Result = "Timeout";
                }
                catch (TaskCanceledException)
                {
                    result.Result = "Timeout";
                }
                catch (HttpRequestException)
                {
                    result.Result = "Failed";
                }
                catch (Exception exception)
                {
                    // Unexpected errors store the full exception text as the result, which never
                    // equals Success and so never adds to the score.
                    result.Result = exception.ToString();
                }

                return result;
            }

            [DataMember(Name = "url")]
            public string Url { get; set; }
        }

        [DataContract]
        private class AppleCaptivePortalTest : NetworkTest
        {
            /// <summary>
            /// Two of the addresses appear twice, so they are twice as likely to be picked as the
            /// others.
            /// </summary>
            static readonly string[] Urls = new string[]
            {
                "https://www.apple.com/library/test/success.html",
                "https://captive.apple.com/index.html",
                "https://captive.apple.com/generate_204",
                "https://apple.com/hotspot-detect.html",
                "https://www.apple.com/library/test/success.html",
                "http://www.appleiphonecell.com/",
                "http://www.itools.info/",
                "http://www.airport.us/",
                "http://www.thinkdifferent.us/",
                "http://captive.apple.com/",
                "http://init.itunes.apple.com/",
                "http://airportbase.appspot.com/",
                "http://www.ibook.info/",
                "http://www.appleiphonecell.com/"
            };

            static readonly System.Random UrlRandom = new System.Random();

            private AppleCaptivePortalTest()
            {
                Type = "AppleCaptivePortal";
            }

            public async static Task<AppleCaptivePortalTest> RunAsync()
            {
                var result = new AppleCaptivePortalTest();
                lock (UrlRandom)
                {
                    result.Url = Urls[UrlRandom.Next(Urls.Length)];
                }

                // The validation callback is process-wide static state, so the previous one is
                // saved here and put back in the finally block whatever the outcome.
                RemoteCertificateValidationCallback savedCallback = ServicePointManager.ServerCertificateValidationCallback;
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(3);
                    try
                    {
                        // For HTTPS, Result is set by ValidateCertificate during the TLS handshake;
                        // otherwise it comes from the response status. A clean certificate means "Success", and any policy
                        // error means "Failure".
                        ServicePointManager.ServerCertificateValidationCallback = result.ValidateCertificate;
                        var HttpClientRequest = await httpClient.GetAsync(result.Url);
                        // A non-null Result means the certificate callback already ran, so the
                        // status code is consulted only when it did not.
                        if (result.Result == null)
                        {
                            result.Result = HttpClientRequest.IsSuccessStatusCode ? "Success" : "Failure";
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        result.Result = "Timeout";
                    }
                    catch (TimeoutException)
                    {
                        result.Result = "Timeout";
                    }
                    catch (HttpRequestException)
                    {
                        result.Result = "Failed";
                    }
                    catch (Exception exception)
                    {
                        result.Result = exception.ToString();
                    }
                    finally
                    {
                        ServicePointManager.ServerCertificateValidationCallback = savedCallback;
                    }
                }
                return result;
            }

            /// <summary>
            /// Called during the TLS handshake for HTTPS requests; its return value accepts or
            /// rejects the server certificate, and it also writes this probe's Result as a side
            /// effect.
            /// </summary>
            private bool ValidateCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                if (sslPolicyErrors == SslPolicyErrors.None)
                {
                    Result = "Success";
                    return true;
                }
                Result = "Failure";
                return false;
            }

            [DataMember(Name = "url")]
            public string Url { get; set; }
        }
    }
}
