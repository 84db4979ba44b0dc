/*
 * Pairs an HTTP status code with an untyped payload for a linking result.
 */
using System.Net;

namespace Velbelor.Windows.Logic.Linking
{
    public class LinkingResponse
    {
        #region Properties

        public HttpStatusCode StatusCode { get; set; }

        public object Data { get; set; }

        #endregion
    }
}
