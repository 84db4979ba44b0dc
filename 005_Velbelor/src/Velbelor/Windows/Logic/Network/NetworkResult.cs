/*
 * Carries one HTTP outcome, its status code and body text, as passed to handlers of
 * NetworkService's AsyncDataReceived event.
 */
using System.Net;

namespace Velbelor.Windows.Logic.Network
{
    public sealed class NetworkResult
    {
        public HttpStatusCode StatusCode { get; set; }

        public string Content { get; set; }

        public bool Success { get; set; }
    }
}
