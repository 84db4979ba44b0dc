/*
 * WCF client proxy that forwards a URI over its channel to the IUriHandler service and logs any
 * failure instead of throwing it.
 */
using System;
using Foundation.Common.Diagnostics;
using NLog;
using System.ServiceModel;
using Velbelor.Windows.Interface.CustomProtocol;

namespace Velbelor.Windows.Interface.CustomProtocol.Client
{
    internal sealed class UriHandlerClient : ClientBase<IUriHandler>, IUriHandler
    {
        private static readonly ILogger logger;

        public void HandleUri(Uri uri)
        {
            try
            {
                Channel.HandleUri(uri);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so callers cannot tell whether the URI was
                // delivered.
                logger.Error(ex, FormattableString.Invariant($"{nameof(HandleUri)}({uri})"));
            }
        }

        static UriHandlerClient() =>
            logger = LogManager.GetCurrentClassLogger();
    }
}
