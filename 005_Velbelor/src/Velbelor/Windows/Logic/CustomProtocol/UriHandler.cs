/*
 * Passes URIs between processes over a WCF named pipe. Register hosts one shared UriHandler
 * instance at an address built from ProtocolUtilities. GetHandler opens a client channel to that
 * address, and the channel's HandleUri forwards each call to the host. On the host side, HandleUri
 * raises the static UriArrived event. Failures are swallowed: Register returns false and
 * GetHandler returns null.
 */
using System;
using System.ServiceModel;
using Velbelor.Windows.Common;
using Foundation.Common;
using Foundation.Logger;

namespace Velbelor.Windows.Logic.CustomProtocol
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public partial class UriHandler : IUriHandler
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(UriHandler));

        public void HandleUri(Uri uri)
        {
            Guard.ThrowIfNullArgument(uri);

            // Copying the event to a local keeps a handler that is removed on another thread after
            // the null check from causing a NullReferenceException.
            var uriArrived = UriArrived;
            if (uriArrived != null)
            {
                uriArrived(this, new EventArgs<Uri>(uri));
            }
        }

        /// <summary>
        /// Opening fails and returns false, for example when another host already listens at the
        /// same pipe address.
        /// </summary>
        public static bool Register()
        {
            try
            {
                var serviceHost = new ServiceHost(typeof (UriHandler), new Uri(ProtocolUtilities.UriProtocolName + "://" + ProtocolUtilities.LocalHost));
                serviceHost.AddServiceEndpoint(typeof(IUriHandler), new NetNamedPipeBinding(), ProtocolUtilities.LocalHost);
                serviceHost.Open();
                return true;
            }
// ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            return false;
        }

        public static IUriHandler GetHandler()
        {
            try
            {
                // The base address plus LocalHost as a path matches the relative endpoint address
                // added in Register.
                var channel = new Channel(new EndpointAddress(string.Format("{0}/{1}", ProtocolUtilities.UriProtocolName + "://" + ProtocolUtilities.LocalHost, ProtocolUtilities.LocalHost)));
                // A timeout or a missing host throws, and the catch below turns that into null.
                channel.Open(TimeSpan.FromMilliseconds(2500));
                if (channel.State == CommunicationState.Opened)
                {
                    return channel;
                }                
            }
// ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            return null;
        }

        public static bool HasUriHandlerAttached
        {
            get
            {
                return UriArrived != null;
            }
        }

        public static event EventHandler<EventArgs<Uri>> UriArrived;

        private partial class Channel: ClientBase<IUriHandler>, IUriHandler
        {
            public void HandleUri(Uri uri)
            {
                try
                {
                    // Channel here is ClientBase's proxy property, not the nested class. Errors
                    // are logged, not rethrown.
                    Channel.HandleUri(uri);
                }
                catch (Exception e)
                {
                    Logger.Error(e, string.Format("Error when passing URI to service host. URI: {0}", uri));
                }
            }
        }
    }
}
