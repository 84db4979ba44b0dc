/*
 * Carries one HttpWebRequest with its request body and collected response text; the response
 * starts empty, while request and body start null.
 */
using System.Net;

namespace Velbelor.Windows.Logic.Network
{
    internal sealed class NetworkRequestState
    {
      public string ResponseData { get; set; }
      public byte[] RequestData { get; set; }
      public HttpWebRequest Request { get; set; }

      public NetworkRequestState()
      {
        this.ResponseData = string.Empty;
        this.Request = null;
        this.RequestData = null;
      }
    }
}
