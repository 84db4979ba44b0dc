using Foundation.UnifiedApi.Rpc;
using System;
using System.Net;
using Foundation.Common.Web;

namespace Foundation.UnifiedApi
{ 
    /// <summary>
    /// Event data for <see cref="IUnifiedApiClient.OperationInvoked"/> events for the <see cref="IUnifiedApiClient"/> interface.
    /// </summary>
    public sealed class ApiOperationInvokedEventArgs : EventArgs, IApiOperationMetadata
    {
        private Exception m_exception;        
        private string m_OperationName;
        private string m_Resource;
        private ResponseMetadata m_Metadata;
        private object m_Tag;
        /// <summary>
        /// The command description for the request that was executed.
        /// </summary>
        public string OperationName
        {
            get { return m_OperationName; }          
            internal set { m_OperationName = value; }
        }

        /// <summary>
        /// The resource.
        /// </summary>
        public string Resource
        {
            get { return m_Resource; }
            internal set { m_Resource = value; }
        }

        /// <summary>
        /// The remote endpoint of the TCP connection to the server that returned the response to the command.
        /// </summary>
        public IPEndPoint RemoteEndPoint
        {
            // Like Address, Duration and StatusCode, this reads through Metadata, so it throws
            // NullReferenceException until Metadata has been assigned.
            get { return Metadata.RemoteEndPoint; }
        }

        /// <summary>
        /// The HTTP address for the call.
        /// </summary>
        public Uri Address
        {
            get { return Metadata.RequestUri; }
        }

        /// <summary>
        /// The time that was required to make the request.
        /// </summary>
        public TimeSpan Duration
        {
            get { return Metadata.Duration; }
        }

        /// <summary>
        /// Exceptions that were raised for the call operation.
        /// </summary>
        public Exception Exception
        {
            // An exception assigned here takes precedence; only when none was set does the one
            // recorded in the response metadata show through.
            get { return m_exception ?? Metadata.Exception; }
            set { m_exception = value; }
        }

        /// <summary>
        /// The HTTP status code that was returned from the server for the call.
        /// </summary>
        public HttpStatusCode? StatusCode
        {
            // Nullable, so a call that failed without a response can report no status instead of a
            // made-up code.
            get { return Metadata.StatusCode; }
        }        

        /// <summary>
        /// Internal setter: only this assembly attaches the response metadata, and it must do so
        /// before the event is raised.
        /// </summary>
        internal ResponseMetadata Metadata { get => m_Metadata; set => m_Metadata = value; }
        public object Tag { get => m_Tag; internal set => m_Tag = value; }
    }
}
