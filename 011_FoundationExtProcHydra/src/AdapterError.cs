/*
 * Defines a fixed set of HRESULT error codes as read-only static fields, so code in this assembly
 * can refer to each failure by name instead of by raw number.
 */
using Foundation.Common.Interop;
using Foundation.Extensions;

namespace Foundation.ExtProc.Hydra
{
    /// <summary>
    /// The class is public but every field is internal, so code outside this assembly and its
    /// friend assemblies sees the class yet none of its codes.
    /// </summary>
    public static class AdapterError
    {
        /// <summary>
        /// Values rise by exactly one per line, from -1062273023 here to -1062273007 at the end, so
        /// each name maps to its own distinct number.
        /// </summary>
        internal static readonly HRESULT PKTMGR_E_ALREADY_ASSIGNED                  = new HRESULT(-1062273023);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_NOT_FOUND                 = new HRESULT(-1062273022);
        internal static readonly HRESULT PKTMGR_E_FAILED_TO_OPEN_ADAPTER_HANDLE     = new HRESULT(-1062273021);
        internal static readonly HRESULT PKTMGR_E_NO_DNS_SERVER_IP                   = new HRESULT(-1062273020);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_GEN_FAILURE                               = new HRESULT(-1062273019);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_INCORRECT_PATH                            = new HRESULT(-1062273018);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_VERSION_QUERY_FAILURE                     = new HRESULT(-1062273017);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_UNSUPPORTED_VERSION                       = new HRESULT(-1062273016);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_BUGGY_VERSION                             = new HRESULT(-1062273015);
        /// <summary>
        /// As static readonly fields rather than constants, these are created before first use and
        /// cannot be reassigned afterwards.
        /// </summary>
        internal static readonly HRESULT PKTMGR_E_ADAPTER_STATIC_CONFIGURE_FAILURE_SECOND_ATTEMPT  = new HRESULT(-1062273014);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_SIMULATE_CONNECTION_FAILURE               = new HRESULT(-1062273013);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_DHCP_DNS_IP_FAILURE                       = new HRESULT(-1062273012);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_DHCP_IP_CONFIG_FAILURE                    = new HRESULT(-1062273011);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_CONFIG_TUN_FAILURE                        = new HRESULT(-1062273010);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_DHCP_STATIC_SWITCH_FAILURE                = new HRESULT(-1062273009);
        internal static readonly HRESULT PKTMGR_E_ADAPTER_RESTART_FAILURE                           = new HRESULT(-1062273008);
        /// <summary>
        /// The run ends here, so a code appended without breaking it would take -1062273006.
        /// </summary>
        internal static readonly HRESULT PKTMGR_E_ADAPTER_STATIC_CONFIGURATION_ERROR                = new HRESULT(-1062273007);
    }
}
