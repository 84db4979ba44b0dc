/*
 * Sources of routes, each with an EnumMember string for serialization. CdmsRoutes comes first, so
 * it is the zero default.
 */
using NLog;
using System.Runtime.Serialization;

namespace Foundation.Vpn
{
    public enum VpnRoutesSource
    {
        [EnumMember(Value = "cdms_routes")]
        CdmsRoutes,
        [EnumMember(Value = "cdms_routes_unified")]
        CdmsRoutesUnified,
        [EnumMember(Value = "partner_unified_routes")]
        PartnerUnifiedRoutes,
    }
}
