/*
 * Passes URIs between processes over a WCF named pipe. Register hosts one shared UriHandler
 * instance, whose HandleUri raises the static UriArrived event, and GetHandler returns a client
 * proxy that forwards HandleUri calls to whichever process is hosting.
 */
using System;
using System.ServiceModel;
using Foundation.Common;
using NLog;

namespace Velbelor.Windows.Logic.CustomProtocol
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public partial class UriHandler : IUriHandler
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static bool HasUriHandlerAttached
        {
            // True only while at least one subscriber is attached to UriArrived.
            get { return UriArrived != null; }
        }

        public void HandleUri(Uri uri)
        {
            Guard.ThrowIfNullArgument<Uri>(uri);
            // The null-conditional call means the URI is silently dropped when nobody is
            // listening.
            UriArrived?.Invoke(this, new ValueEventArgs<Uri>(uri));
        }

        public static bool Register()
        {
            // Any failure while building or opening the host returns false instead of throwing.
            try
            {
                ServiceHost host = new ServiceHost(typeof(UriHandler), new Uri[] { new Uri("") });
                host.AddServiceEndpoint(typeof(IUriHandler), new NetNamedPipeBinding(), "");
                host.Open();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static IUriHandler GetHandler()
        {
            try
            {
                UriHandlerClient client = new UriHandlerClient(new EndpointAddress(string.Format("", "", "")));
                ((ICommunicationObject)client).Open(TimeSpan.FromMilliseconds(2500));
                // The proxy is returned only if it opened within 2.5 seconds; timeouts and
                // connection errors fall through to null.
                if (client.State == CommunicationState.Opened)
                {
                    return client;
                }
            }
            catch
            {
            }
            return null;
        }

        public static event ValueEventHandler<Uri> UriArrived;

        private partial class UriHandlerClient : ClientBase<IUriHandler>, IUriHandler
        {
            public void HandleUri(Uri uri)
            {
                try
                {
                    // Remote-call errors are logged and swallowed, so callers get no failure
                    // signal.
                    Channel.HandleUri(uri);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, string.Format("", uri));
                }
            }
        }
    }
}
