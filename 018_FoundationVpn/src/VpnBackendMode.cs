/*
 * Backend modes with lowercase EnumMember names; unlike VpnBackendModeState, this enum has no None
 * value.
 */
using NLog;
using System.Runtime.Serialization;

namespace Foundation.Vpn
{
    public enum VpnBackendMode
    {
        [EnumMember(Value = "consumer")]
        Consumer,
        [EnumMember(Value = "partner")]
        Partner
    }
}
