/*
 * Signals that the management service could not be launched, and offers the standard exception
 * constructors, including the protected one used for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Velbelor.Windows.Sdk.Management
{
    // On Exceptions
    // @see http://msdn.microsoft.com/en-us/library/system.exception(v=vs.110).aspx
    // @see http://msdn.microsoft.com/en-us/library/ms229064.aspx

    [Serializable]
    public class ServiceManagementException : Exception
    {
        public ServiceManagementException()
        {
        }

        public ServiceManagementException(string message)
            : base(message)
        {
        }

        public ServiceManagementException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used by runtime serialization to rebuild the exception from its stored data.
        /// </summary>
        protected ServiceManagementException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
