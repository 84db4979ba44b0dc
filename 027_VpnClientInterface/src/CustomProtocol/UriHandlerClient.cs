/*
 * WCF client proxy over the named-pipe binding that forwards HandleUri to the UriHandler host and
 * logs any delivery failure instead of throwing it.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using NLog;

namespace Velbelor.Windows.Interface.CustomProtocol
{
    internal sealed class UriHandlerClient : ClientBase<IUriHandler>, IUriHandler
    {
        #region private members

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        #endregion

        public UriHandlerClient(EndpointAddress endpointAddress) :
            base(new NetNamedPipeBinding(), endpointAddress)
        {
        }

        #region IUriHandler interface implementation

        public void HandleUri(Uri uri)
        {
            try
            {
                // Errors are logged and swallowed, so the caller cannot tell whether the host
                // received the URI.
                Channel.HandleUri(uri);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, CultureInfo.InvariantCulture, "Could not handle uri '{0}'", uri);
            }
        }

        #endregion
    }
}
