/*
 * Carries the JSON "Load" value as a string, parsed by ServerLoadChecker.
 */
using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Foundation.Vpn.ServerLoad
{
    [PublicAPI]
    public class ServerLoadDto
    {
        [DataMember(IsRequired = true)]
        public string Load { get; set; }
    }
}
