using System;
using Foundation.Networking;

namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// An SDK-related exception class.
    /// </summary>
    [Serializable]
    public class SdkException : VpnException
    {
        /// <summary>
        /// Create instance of <see cref="SdkException"/>.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        public SdkException(SdkErrorCodes errorCode)
        {
            // Every constructor assigns ErrorCode, because the base exception carries no code.
            // This one keeps the base's default message.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Create instance of <see cref="SdkException"/>.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="message">Message.</param>
        public SdkException(SdkErrorCodes errorCode, string message) : base(message)
        {
            // The message goes to the base exception, while the code is stored separately for
            // callers that branch on it.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Create instance of <see cref="SdkException"/>.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="message">Message.</param>
        /// <param name="innerException">Inner exception.</param>
        public SdkException(SdkErrorCodes errorCode, string message, Exception innerException) : base(message, innerException)
        {
            // The inner exception is kept through the base constructor, so the original failure
            // stays reachable alongside the code.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Error code.
        /// </summary>
        public SdkErrorCodes ErrorCode { get; }
    }
}
