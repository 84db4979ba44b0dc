using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The credentials a new account is made with.
    /// </summary>
    [DataContract]
    public sealed class SignUpInfo
    {
        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
