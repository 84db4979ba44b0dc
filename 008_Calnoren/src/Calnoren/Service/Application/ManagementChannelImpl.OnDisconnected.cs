/*
 * Handles a disconnect by tearing down the connection with the mapped reason. For non-premium
 * users on a plain disconnect it may also ask for an upsell notification. It then clears the
 * was-connected flag.
 */
using System;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Threading.Tasks;
using Foundation.Common;
using Calnoren.Common;
using Calnoren.Common.Rpc;
using Calnoren.Common.Support;
using Calnoren.Common.Wcf;
using NLog;

namespace Calnoren.Service.Application
{
    public partial class ManagementChannelImpl : IManagementChannel, IAsyncDisposable
    {
        private async ValueTask<object> OnDisconnectedAsync(Calnoren.Common.Rpc.ConnectionReason disconnectReason)
        {
            // Errors are logged, not rethrown, so the flag reset below runs whether or not
            // disconnecting succeeds.
            try
            {
                await DisconnectAsync(MapConnectionReason(disconnectReason));

                // The upsell is requested only when paid-only mode is off, the user is not premium
                // and the reason is None.
                if (!IsPaidOnly() && !_userStatus.IsPremium && disconnectReason == Calnoren.Common.Rpc.ConnectionReason.None)
                    TryRequestDisconnectedUpsellNotification();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            _wasConnected.Value = false;
            return null;
        }
    }
}
