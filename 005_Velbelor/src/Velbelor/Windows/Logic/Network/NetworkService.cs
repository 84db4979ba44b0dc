/*
 * Wraps HTTP requests and connectivity checks. Requests are built as HttpWebRequest objects: the
 * synchronous SendRequest returns the body of a 2xx response or an empty string, while
 * SendRequestAsync chains begin/end callbacks and reports outcomes through the AsyncDataReceived
 * event as a NetworkResult. The ContentType, Accept and UserAgent properties hold the defaults
 * that the short overloads of both methods pass on, and IndicateUserIPInformation reuses the
 * synchronous path to fetch and parse JSON. Connectivity is checked three ways: an async read on a
 * shared WebClient that raises OnCheckForInternetAccessCompleted, a WinINet query, and a
 * five-packet ping summarised as a PingResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using Velbelor.Windows.Logic.Data.StorageProviders;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.Network
{
    public sealed class NetworkService : INetworkService
    {
        #region Private Members
        /// <summary>
        /// Shared by every CheckForInternetAccess call, which is why that method checks IsBusy; the
        /// request methods create their own HttpWebRequest instead.
        /// </summary>
        private readonly WebClient _webClient;
        #endregion

        private string _contentType;
        private string _accept;
        private string _userAgent;

        public const string PingSubUrl = "/ping";

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why the call failed.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState", SetLastError = true)]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        #region Constructors

        /// <summary>
        /// Leaves Accept empty, so requests made through the short overloads send no Accept header
        /// until the property is set.
        /// </summary>
        public NetworkService()
        {
            _webClient = new WebClient();
            ContentType = StringTable.Get(29776);
            Accept = "";
            UserAgent = string.Empty;
        }

        /// <summary>
        /// Unlike the parameterless constructor, rejects a null, empty or whitespace-only content
        /// type or accept value; userAgent may stay empty, in which case no User-Agent header is
        /// sent.
        /// </summary>
        public NetworkService(string contentType, string accept, string userAgent = "")
        {
            _webClient = new WebClient();

            if (string.IsNullOrWhiteSpace(contentType))
            {
                throw new ArgumentNullException(StringTable.Get(29846));
            }

            if (string.IsNullOrWhiteSpace(accept))
            {
                throw new ArgumentNullException(StringTable.Get(29888));
            }

            ContentType = contentType;
            Accept = accept;
            UserAgent = userAgent;
        }
        #endregion

        /// <summary>
        /// These three properties are the defaults the short SendRequest and SendRequestAsync
        /// overloads pass on; setting one affects later calls only, and a blank value simply omits
        /// that header.
        /// </summary>
        public string ContentType
        {
            get { return _contentType; }
            set { _contentType = value; }
        }

        public string Accept
        {
            get { return _accept; }
            set { _accept = value; }
        }

        public string UserAgent
        {
            get { return _userAgent; }
            set { _userAgent = value; }
        }

        /// <summary>
        /// Builds a fresh request per call; each header is set only when its argument is non-blank,
        /// so passing an empty contentType drops the form-encoded default entirely.
        /// </summary>
        public string SendRequest(Uri endPoint, HttpMethod method, string accept, byte[] dataToSend = null,
            string contentType = "application/x-www-form-urlencoded", string userAgent = "")
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endPoint);

            request.Method = method.Method;

            if (!string.IsNullOrWhiteSpace(accept))
            {
                request.Accept = accept;
            }

            if (!string.IsNullOrWhiteSpace(contentType))
            {
                request.ContentType = contentType;
            }

            if (!string.IsNullOrWhiteSpace(userAgent))
            {
                request.UserAgent = userAgent;
            }

            // The body is written and its stream closed before GetResponse sends the request;
            // GetRequestStream sits outside the try below, so a failure while connecting or
            // writing reaches the caller as an exception.
            if (dataToSend != null && dataToSend.Length > 0)
            {
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(dataToSend, 0, dataToSend.Length);
                }
            }

            var content = string.Empty;

            HttpWebResponse response;

            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException webException)
            {
                // HttpWebRequest throws WebException for non-success statuses; taking the response
                // from the exception lets the check below treat errors and successes alike, and it
                // is null when no reply arrived at all.
                response = (HttpWebResponse)webException.Response;
            }

            // Only 200–299 count, since Ambiguous is 300. A 404, for example, arrives through the
            // WebException, fails here and yields an empty string, the same value as a 2xx with an
            // empty body.
            if (response == null || response.StatusCode < HttpStatusCode.OK || response.StatusCode >= HttpStatusCode.Ambiguous)
            {
                response?.Close();
                return content;
            }

            // Disposing the reader closes the response stream, which releases the connection on
            // this path.
            using (StreamReader responseReader = new StreamReader(response.GetResponseStream()))
            {
                content = responseReader.ReadToEnd();
            }

            return content;
        }

        /// <summary>
        /// Uses the instance defaults and sends no body.
        /// </summary>
        public string SendRequest(Uri endPoint, HttpMethod method)
        {
            return SendRequest(endPoint, method, Accept, null, ContentType, UserAgent);
        }

        public string SendRequest(Uri endPoint, HttpMethod method, byte[] dataToSend)
        {
            return SendRequest(endPoint, method, Accept, dataToSend, ContentType, UserAgent);
        }

        public event AsyncCallbackEventHandler AsyncDataReceived;

        /// <summary>
        /// The result is not returned; it is delivered later through AsyncDataReceived, so handlers
        /// must be attached before calling.
        /// </summary>
        public void SendRequestAsync(Uri endPoint, HttpMethod method, string accept, byte[] dataToSend = null,
            string contentType = "application/x-www-form-urlencoded", string userAgent = "")
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endPoint);
            request.Method = method.Method;

            // The helper travels as the async state, so each callback recovers this request and
            // its body without touching instance fields.
            AsyncRequestHelper asyncHelper = new AsyncRequestHelper { InternalHttpRequest = request };

            if (!string.IsNullOrWhiteSpace(accept))
            {
                request.Accept = accept;
            }

            if (!string.IsNullOrWhiteSpace(contentType))
            {
                request.ContentType = contentType;
            }

            if (!string.IsNullOrWhiteSpace(userAgent))
            {
                request.UserAgent = userAgent;
            }

            // With a body, the request stream is opened first and the response is requested from
            // WriteDataToDataStream after writing; without one, the response is requested
            // directly.
            if (dataToSend != null && dataToSend.Length > 0)
            {
                asyncHelper.AttachRequestObject(dataToSend);

                request.BeginGetRequestStream(WriteDataToDataStream, asyncHelper);
            }
            else
            {
                request.BeginGetResponse(GetResponseFromDataStream, asyncHelper);
            }

            #region Private Functions

            void WriteDataToDataStream(IAsyncResult callback)
            {
                var helper = (AsyncRequestHelper)callback.AsyncState;

                //End the async stream request operation
                try
                {
                    //End the operation
                    using (var postStream = helper.InternalHttpRequest.EndGetRequestStream(callback))
                    {
                        //Write the data to the stream
                        postStream.Write(helper.RequestObject, 0, helper.RequestObject.Length);
                    }

                    // The response is requested only after the write stream is disposed, because
                    // the body must be complete before the request goes out.
                    helper.InternalHttpRequest.BeginGetResponse(GetResponseFromDataStream, helper);
                }
                catch
                {
                    // Any failure opening or writing the stream is reported with
                    // InternalServerError as a locally chosen status, not one sent by a server.
                    AsyncDataReceived?.Invoke(new NetworkResult
                    {
                        Content = helper.ResponseContent,
                        StatusCode = HttpStatusCode.InternalServerError
                    });
                }
            }

            void GetResponseFromDataStream(IAsyncResult callback)
            {
                var helper = (AsyncRequestHelper)callback.AsyncState;
                var internalRequest = helper.InternalHttpRequest;

                HttpWebResponse response;

                try
                {
                    response = (HttpWebResponse)internalRequest.EndGetResponse(callback);
                }
                catch (WebException webException)
                {
                    response = (HttpWebResponse)webException.Response;
                }

                // Same 200–299 range as SendRequest; for other statuses no body is read, so
                // Content carries whatever the helper already held.
                if (response != null && response.StatusCode >= HttpStatusCode.OK && response.StatusCode < HttpStatusCode.Ambiguous)
                {
                    using (var responseReader = new StreamReader(response.GetResponseStream()))
                    {
                        helper.AttachResponseStream(responseReader.ReadToEnd());
                    }
                }

                // A null response means no reply was received and is reported as
                // InternalServerError, so a 500 here can be a real server 500 or no reply.
                AsyncDataReceived?.Invoke(response != null
                    ? new NetworkResult
                    {
                        Content = helper.ResponseContent,
                        StatusCode = response.StatusCode
                    }
                    : new NetworkResult
                    {
                        Content = helper.ResponseContent,
                        StatusCode = HttpStatusCode.InternalServerError
                    }
                );

                // Closed after handlers run; on the success path the reader has already closed the
                // stream.
                response?.Close();
            }

            #endregion
        }

        public void SendRequestAsync(Uri endPoint, HttpMethod method)
        {
            SendRequestAsync(endPoint, method, Accept, null, ContentType, UserAgent);
        }

        public void SendRequestAsync(Uri endPoint, HttpMethod method, byte[] dataToSend)
        {
            SendRequestAsync(endPoint, method, Accept, dataToSend, ContentType, UserAgent);
        }

        /// <summary>
        /// NetworkAvailabilityChanged is static, so each call adds another lambda that stays
        /// subscribed for the life of the process; calling twice makes onChange run twice per
        /// change.
        /// </summary>
        public void StartListeningForNetworkChange(Action<bool> onChange)
        {
            System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged +=
                (sender, args) => onChange(args.IsAvailable);
        }

        public event CheckForInternetAccessEventArgs OnCheckForInternetAccessCompleted;

        /// <summary>
        /// Each call adds a one-shot OpenReadCompleted handler to the shared WebClient; a call while
        /// a check is running is ignored and that check's result is raised.
        /// </summary>
        public void CheckForInternetAccess()
        {
            if (_webClient.IsBusy)
            {
                return;
            }

            // Declared before assignment so the lambda can refer to itself when unsubscribing.
            OpenReadCompletedEventHandler handler = null;
            handler = (sender, args) =>
            {
                // Removing itself first keeps handlers from piling up on the shared WebClient
                // across checks.
                _webClient.OpenReadCompleted -= handler;

                // Cancelled and Error are tested before Result because reading Result after a
                // failed or cancelled operation throws; the short-circuit order matters.
                if (args.Cancelled || args.Error != null || args.Result == null)
                {
                    OnCheckForInternetAccessCompleted?.Invoke(false);
                    return;
                }

                OnCheckForInternetAccessCompleted?.Invoke(true);
            };
            _webClient.OpenReadCompleted += handler;
            // Any successful open of this StringTable URL counts as access, whatever the content.
            _webClient.OpenReadAsync(new Uri(StringTable.Get(29920)));
        }

        public bool CheckForInternetAccessSync()
        {
            int description;

            // The flags written to description are discarded; the reserved argument is passed as
            // 0.
            return InternetGetConnectedState(out description, 0);
        }

        /// <summary>
        /// Sends five pings with a one-second timeout each to a host from StringTable and averages
        /// only the replies that succeeded.
        /// </summary>
        public PingResult DoPing()
        {
            var result = new PingResult();

            var packetLoss = 0;
            var pingTimes = new List<long>();

            for (long i = 0; i < 5; i++)
            {
                try
                {
                    var ping = new System.Net.NetworkInformation.Ping();
                    var pingResult = ping.Send(StringTable.Get(29966), 1000);

                    if (pingResult != null && pingResult.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        pingTimes.Add(pingResult.RoundtripTime);
                    }
                    else
                    {
                        // Timeouts and other non-success statuses count as lost, the same as a
                        // thrown PingException.
                        packetLoss++;
                    }
                }
                catch (System.Net.NetworkInformation.PingException)
                {
                    packetLoss++;
                }
            }

            // With no replies PingTime is set to 0, since averaging an empty list would throw.
            if (pingTimes.Count == 0)
            {
                result.PingTime = 0;
                result.PacketLoss = 100;
            }
            else
            {
                // Example: replies of 20, 30 and 40 ms with two losses give PingTime 30 and
                // PacketLoss 2 * 100 / 5 = 40, so loss moves in steps of 20. Convert.ToInt32
                // rounds a .5 average to the even neighbour: 25.5 becomes 26.
                result.PingTime = Convert.ToInt32(pingTimes.Average());
                result.PacketLoss = (packetLoss * 100) / 5;
            }

            return result;
        }

        /// <summary>
        /// Performs a blocking GET with the instance defaults and reads three string fields whose
        /// keys come from StringTable. Since SendRequest returns an empty string for any failed
        /// response, JObject.Parse throws in that case.
        /// </summary>
        public IPInfo IndicateUserIPInformation()
        {
            var endPoint = new Uri(StringTable.Get(29984));

            var result = JObject.Parse(SendRequest(endPoint, HttpMethod.Get));

            var ipInformation = new IPInfo
            {
                Country = result.Value<string>(StringTable.Get(30032)),
                CountryCode = result.Value<string>(StringTable.Get(30050)),
                IPAddress = result.Value<string>(StringTable.Get(30076))
            };

            return ipInformation;
        }

        public static Uri CreateDomainUrl(string baseUrl, string subUrl)
        {
            // UriBuilder supplies http when baseUrl has no scheme. A subUrl starting with '/', as
            // PingSubUrl does, replaces the base's whole path, so a base path such as /v1/ is
            // dropped; without the slash it resolves after the base path's last '/'.
            return new Uri(new UriBuilder(baseUrl).Uri, subUrl);
        }

        public delegate void AsyncCallbackEventHandler(NetworkResult result);

        public delegate void CheckForInternetAccessEventArgs(bool hasAccess);
    }
}
