/*
 * Declares HTTP request sending in blocking and fire-and-forget forms. It also covers
 * network-change listening, internet checks, ping, and looking up the user's IP information.
 */
using System;
using System.Net.Http;

namespace Velbelor.Windows.Logic.Network
{
    public interface INetworkService
    {
        /// <summary>
        /// Defaults send no body, a form-urlencoded content type and an empty user agent.
        /// </summary>
        string SendRequest(Uri endPoint, HttpMethod method, string accept, byte[] dataToSend = null, string contentType = "application/x-www-form-urlencoded", string userAgent = "");
        string SendRequest(Uri endPoint, HttpMethod method);
        string SendRequest(Uri endPoint, HttpMethod method, byte[] dataToSend);
        /// <summary>
        /// Returns void, so no response reaches the caller through this overload.
        /// </summary>
        void SendRequestAsync(Uri endPoint, HttpMethod method, string accept, byte[] dataToSend = null, string contentType = "application/x-www-form-urlencoded", string userAgent = "");
        void SendRequestAsync(Uri endPoint, HttpMethod method);
        void SendRequestAsync(Uri endPoint, HttpMethod method, byte[] dataToSend);
        void StartListeningForNetworkChange(Action<bool> onChange);
        void CheckForInternetAccess();
        bool CheckForInternetAccessSync();
        PingResult DoPing();
        IPInfo IndicateUserIPInformation();
    }
}
