/*
 * Serializable exception type whose constructors each forward directly to the matching Exception
 * constructor.
 */
namespace Foundation.Common.Networking
{
    using System;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class TcpPingException : Exception {

        /// <summary>
        /// NoInlining stops the JIT from inlining these constructors into callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TcpPingException() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TcpPingException(string message) : base(message) {
        }

        /// <summary>
        /// Keeps the causing exception reachable through InnerException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TcpPingException(string message, Exception innerException) : base(message, innerException) {
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected TcpPingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }
    }
}
