/*
 * Defines an ExternalException subclass whose constructors pass their arguments straight to the
 * matching base constructors, including the serialization one, so the message, inner exception or
 * error code is carried unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Foundation.Common.Interop
{
    [Serializable]
    public class ExtProcException : ExternalException
    {
        public ExtProcException()
        {
        }

        public ExtProcException(string message)
            : base(message)
        {
        }

        public ExtProcException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The integer code becomes the base class's ErrorCode value.
        /// </summary>
        public ExtProcException(string message, int errorCode)
            : base(message, errorCode)
        {
        }

        protected ExtProcException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
