/*
 * Defines a serializable exception with the usual set of constructors: none, a message, or a
 * message with an inner exception, each passed straight to Exception.
 */
#pragma warning disable SA1649 // File name must match first type name

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

#pragma warning restore SA1649 // File name must match first type name

namespace Foundation.Common.Runtime
{
    [Serializable]
    public class InvalidApplicationException : Exception
    {
        public InvalidApplicationException()
        {
        }

        public InvalidApplicationException(string message)
            : base(message)
        {
        }

        public InvalidApplicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Runtime serialization uses this constructor to rebuild the exception from
        /// SerializationInfo; the class adds no fields, so the base constructor restores all of its
        /// state.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2229:ImplementSerializationConstructors")]
        protected InvalidApplicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
