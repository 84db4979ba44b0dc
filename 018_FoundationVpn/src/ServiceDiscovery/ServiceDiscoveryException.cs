using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>
    /// The exception that is thrown in case of a service discovery related exception.
    /// </summary>
    [Serializable]
    public class ServiceDiscoveryException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDiscoveryException"/> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ServiceDiscoveryException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDiscoveryException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ServiceDiscoveryException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDiscoveryException"/> class
        /// with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception;  if a null reference (<see langword="Nothing"/> in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ServiceDiscoveryException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDiscoveryException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">
        /// The info parameter is null.
        /// </exception>
        /// <exception cref="SerializationException">
        /// The class name is null or System.Exception.HResult is zero (0).
        /// </exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected ServiceDiscoveryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
