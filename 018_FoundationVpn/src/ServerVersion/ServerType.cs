/*
 * Server kinds; the EnumMember values unified and consumer give their serialized names.
 */
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServerVersion
{
    public enum ServerType
    {
        [EnumMember(Value = "unified")]
        Unified,
        [EnumMember(Value = "consumer")]
        Consumer
    }
}
