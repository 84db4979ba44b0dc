/*
 * Holds the state of one web request: its text, its raw bytes and the HttpWebRequest, which start
 * out empty.
 */
using System.Net;

namespace Velbelor.Windows.Logic.Helpers
{
    internal sealed class RequestState
    {
        public string Text { get; set; }
        public byte[] Data { get; set; }
        public HttpWebRequest Request { get; set; }

        public RequestState()
        {
            Text = string.Empty;
            Request = null;
            Data = null;
        }
    }
}
