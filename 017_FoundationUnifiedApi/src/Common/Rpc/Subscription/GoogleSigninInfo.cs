using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// A Google sign-in, by its ID token.
    /// </summary>
    [DataContract]
    public sealed class GoogleSigninInfo
    {
        [DataMember]
        public string IdToken { get; set; }
    }
}
