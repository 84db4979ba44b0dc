using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// Whether a backend call succeeded, and its error when not.
    /// </summary>
    [DataContract]
    public abstract class ResponseOutcome
    {
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public int ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// The outcome of redeeming a code.
    /// </summary>
    [DataContract]
    public sealed class RedeemStatus : ResponseOutcome
    {
    }

    /// <summary>
    /// The outcome of a Google sign-in.
    /// </summary>
    [DataContract]
    public sealed class GoogleSigninStatus : ResponseOutcome
    {
    }
}
