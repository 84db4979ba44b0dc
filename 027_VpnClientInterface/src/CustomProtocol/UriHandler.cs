/*
 * Passes URIs to the running app over a local named pipe. Register opens a WCF host on the pipe
 * with one shared service instance. GetHandler gives any caller, in this or another process, a
 * client opened against that address; a HandleUri call through it arrives here and is raised on
 * the static UriArrived event. Unregister closes the host.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using Foundation.Annotations;
using Foundation.Common;

namespace Velbelor.Windows.Interface.CustomProtocol
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public sealed partial class UriHandler : IUriHandler
    {
        #region constants

        /// <summary>
        /// Base address of the host; GetHandler joins it with the endpoint name to reach the same
        /// pipe.
        /// </summary>
        private const string ServiceHostEndpoint = "net.pipe://localhost/Velbelor";
        private const string ServiceEndpoint = "UriHandler";
        /// <summary>
        /// Milliseconds GetHandler waits for the client to open.
        /// </summary>
        private const int ClientOpenTimeout = 2500;

        #endregion

        #region private members

        private static ServiceHost _host;

        #endregion

        #region public members

        public static event ValueEventHandler<Uri> UriArrived;

        public static bool HasUriHandlerAttached
        {
            get { return UriArrived != null; }
        }

        /// <summary>
        /// Exceptions from creating or opening the host are swallowed and reported only as false.
        /// </summary>
        public static bool Register()
        {
            try
            {
                _host = new ServiceHost(typeof(UriHandler), new[] { new Uri(ServiceHostEndpoint) });
                _host.AddServiceEndpoint(typeof(IUriHandler), new NetNamedPipeBinding(), ServiceEndpoint);
                _host.Open();

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Exceptions are swallowed, including the null reference thrown when Register never ran.
        /// </summary>
        public static void Unregister()
        {
            try
            {
                _host.Close();

                Disposable.TryDispose(_host);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null when no host answers within the timeout; an opened client goes to the
        /// caller, which then owns closing it.
        /// </summary>
        public static IUriHandler GetHandler()
        {
            try
            {
                var client = new UriHandlerClient(
                    new EndpointAddress(string.Format(CultureInfo.InvariantCulture,
                        "{0}/{1}",
                        ServiceHostEndpoint, ServiceEndpoint)));

                ((ICommunicationObject)client).Open(TimeSpan.FromMilliseconds(ClientOpenTimeout));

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

        #endregion

        #region IUriHandler interface implementation

        public void HandleUri(Uri uri)
        {
            Check.NotNull(uri, "uri");

            // Copying the delegate first avoids a null call if the last handler unsubscribes
            // between the check and the call; with no subscribers the URI is dropped.
            var handler = UriArrived;

            if (handler != null)
            {
                handler(this, new ValueEventArgs<Uri>(uri));
            }
        }

        #endregion
    }
}
