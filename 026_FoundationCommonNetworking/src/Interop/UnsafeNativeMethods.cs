using Foundation.Common.Interop;
using Foundation.Common.Networking.Wireless;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Foundation.Common.Interop
{
    [GeneratedCode("Taylor", "2.0")]
    internal static partial class UnsafeNativeMethods
    {
        #region Constants
        internal static readonly Int32 RowSize;
        internal static readonly Int32 TableOffset;
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        static UnsafeNativeMethods()
        {
            RowSize = Marshal.SizeOf(typeof(MIB_IPFORWARD_ROW2));
            TableOffset = (Int32)Marshal.OffsetOf(typeof(MIB_IPFORWARD_TABLE2), "Table");
        }

        #region Structures
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IN_ADDR
        {
            public Byte b1;
            public Byte b2;
            public Byte b3;
            public Byte b4;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IPAddress ToIPAddress()
            {
                return new IPAddress(new Byte[] { b1, b2, b3, b4 });
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override String ToString()
            {
                return this.ToIPAddress().ToString();
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 16)]
        public struct IN6_ADDR
        {
            public Byte b1;
            public Byte b2;
            public Byte b3;
            public Byte b4;
            public Byte b5;
            public Byte b6;
            public Byte b7;
            public Byte b8;
            public Byte b9;
            public Byte b10;
            public Byte b11;
            public Byte b12;
            public Byte b13;
            public Byte b14;
            public Byte b15;
            public Byte b16;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IPAddress ToIPAddress()
            {
                return this.ToIPAddress(0);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IPAddress ToIPAddress(UInt64 scopeId)
            {
                return new IPAddress
                (
                   new Byte[] { b1, b2, b3, b4, b5, b6, b7, b8, b9, b10, b11, b12, b13, b14, b15, b16 }
                   , (Int64)scopeId
                );
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override String ToString()
            {
                return this.ToIPAddress().ToString();
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SOCKADDR_IN
        {
            public UInt16 sin_family;
            public UInt16 sin_port;
            public IN_ADDR sin_addr;
            public UInt64 sin_zero;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override String ToString()
            {
                if (this.sin_family != (UInt16)AddressFamily.InterNetwork) return "<UNKNOWN>";

                StringBuilder sb = new StringBuilder(sin_addr.ToString());
                if (this.sin_port != 0)
                    sb.Append(':').Append(this.sin_port.ToString(CultureInfo.InvariantCulture));

                return sb.ToString();
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 28)]
        public struct SOCKADDR_IN6
        {
            public UInt16 sin6_family;
            public UInt16 sin6_port;
            public UInt32 sin6_flowinfo;
            public IN6_ADDR sin6_addr;
            public UInt32 sin6_scope_id;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override String ToString()
            {
                if (this.sin6_family != (UInt16)AddressFamily.InterNetworkV6) return "<UNKNOWN>";

                StringBuilder sb = new StringBuilder(this.sin6_addr.ToIPAddress((UInt64)this.sin6_scope_id).ToString());
                if (this.sin6_port != 0)
                    sb.Append(':').Append(this.sin6_port.ToString(CultureInfo.InvariantCulture));

                return sb.ToString();
            }
        }

        [StructLayout(LayoutKind.Explicit, Size = 28)]
        public struct SOCKADDR_INET
        {
            [FieldOffset(0)]
            public SOCKADDR_IN Ipv4;
            [FieldOffset(0)]
            public SOCKADDR_IN6 Ipv6;
            [FieldOffset(0)]
            public UInt16 si_family;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override String ToString()
            {
                AddressFamily family = (AddressFamily)this.si_family;
                switch (family)
                {
                    case AddressFamily.InterNetwork:
                        return this.Ipv4.ToString();
                    case AddressFamily.InterNetworkV6:
                        return this.Ipv6.ToString();
                    default:
                        return Enum.IsDefined(typeof(AddressFamily), family) ? family.ToString() : "<UNKNOWN>";
                }
            }
        }

        [StructLayout(LayoutKind.Sequential, Size = 32)]
        public struct IP_ADDRESS_PREFIX
        {
            public SOCKADDR_INET Prefix;
            public Byte PrefixLength;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override String ToString()
            {
                return String.Format("{0}/{1}", this.Prefix, this.PrefixLength);
            }
        }

        [StructLayout(LayoutKind.Sequential, Size = 104)]
        public struct MIB_IPFORWARD_ROW2
        {
            public UInt64 InterfaceLuid;
            public UInt32 InterfaceIndex;
            public IP_ADDRESS_PREFIX DestinationPrefix;
            public SOCKADDR_INET NextHop;
            public Byte SitePrefixLength;
            public UInt32 ValidLifetime;
            public UInt32 PreferredLifetime;
            public UInt32 Metric;
            public NL_ROUTE_PROTOCOL Protocol;
            [MarshalAs(UnmanagedType.U1)]
            public Boolean Loopback;
            [MarshalAs(UnmanagedType.U1)]
            public Boolean AutoconfigureAddress;
            [MarshalAs(UnmanagedType.U1)]
            public Boolean Publish;
            [MarshalAs(UnmanagedType.U1)]
            public Boolean Immortal;
            public UInt32 Age;
            public NL_ROUTE_ORIGIN Origin;
        }

        public enum NL_ROUTE_ORIGIN : Int32
        {
            NlroManual = 0,
            NlroWellKnown = 1,
            NlroDHCP = 2,
            NlroRouterAdvertisement = 3,
            Nlro6to4 = 4
        }

        public enum NL_ROUTE_PROTOCOL : Int32
        {
            OTHER = 0x1,
            LOCAL = 0x2,
            NETMGMT = 0x3,
            ICMP = 0x4,
            EGP = 0x5,
            GGP = 0x6,
            HELLO = 0x7,
            RIP = 0x8,
            IS_IS = 0x9,
            ES_IS = 0xa,
            CISCO = 0xb,
            BBN = 0xc,
            OSPF = 0xd,
            BGP = 0xe,
            IDPR = 0xf,
            EIGRP = 0x10,
            DVMRP = 0x11,
            RPL = 0x12,
            DHCP = 0x13,
            NT_AUTOSTATIC = 10002,
            NT_STATIC = 10006,
            NT_STATIC_NON_DOD = 10007
        }

        public struct MIB_IPFORWARD_TABLE2
        {
            public UInt32 NumEntries;
            public MIB_IPFORWARD_ROW2 Table;
        }

        public struct MIB_IPFORWARDROW
        {
            private readonly UInt32 dwForwardDest;
            private readonly UInt32 dwForwardMask;
            private readonly UInt32 dwForwardPolicy;
            private readonly UInt32 dwForwardNextHop;
            private readonly UInt32 dwForwardIfIndex;
            private readonly UInt32 dwForwardType;
            private readonly UInt32 dwForwardProto;
            private readonly UInt32 dwForwardAge;
            private readonly UInt32 dwForwardNextHopAS;
            private readonly UInt32 dwForwardMetric1;
            private readonly UInt32 dwForwardMetric2;
            private readonly UInt32 dwForwardMetric3;
            private readonly UInt32 dwForwardMetric4;
            private readonly UInt32 dwForwardMetric5;
        }
        #endregion

        [DllImport("iphlpapi.dll", EntryPoint = "GetIpForwardTable2", CallingConvention = CallingConvention.StdCall)]
        public static extern Win32Error GetIpForwardTable2(UInt16 Family, out MibTablePtr Table);

        [DllImport("iphlpapi.dll", EntryPoint = "FreeMibTable", CallingConvention = CallingConvention.StdCall)]
        public static extern void FreeMibTable(IntPtr Memory);

        [DllImport("iphlpapi.dll", EntryPoint = "GetBestRoute", CallingConvention = CallingConvention.StdCall)]
        public static extern Win32Error GetBestRoute(UInt32 dwDestAddr, UInt32 dwSourceAddr, ref MIB_IPFORWARDROW pBestRoute);

        [DllImport("iphlpapi.dll", EntryPoint = "GetBestInterfaceEx", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 GetBestInterfaceEx(Byte[] pDestAddr, out UInt32 pdwBestIfIndex);

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Runtime.InteropServices.SafeHandle.DangerousGetHandle")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<UnsafeNativeMethods.MIB_IPFORWARD_ROW2> EnumIpForwardTable(AddressFamily addressFamily)
        {
            Win32Error result = GetIpForwardTable2((UInt16)addressFamily, out MibTablePtr table);
            result.ToHRESULT().ThrowIfFailed();

            using (table)
            {
                IntPtr tableHandle = table.DangerousGetHandle();

                UInt32 numEntries = unchecked((UInt32)Marshal.ReadInt32(tableHandle));
                IntPtr rowPtr = IntPtr.Add(tableHandle, UnsafeNativeMethods.TableOffset);

                for (UInt32 index = 0; index < numEntries; ++index)
                {
                    yield return (UnsafeNativeMethods.MIB_IPFORWARD_ROW2)Marshal.PtrToStructure(rowPtr, typeof(UnsafeNativeMethods.MIB_IPFORWARD_ROW2));
                    rowPtr = IntPtr.Add(rowPtr, UnsafeNativeMethods.RowSize);
                }
            }
        }

        public enum WLAN_CONNECTION_MODE: int
        {
            wlan_connection_mode_profile,
            wlan_connection_mode_temporary_profile,
            wlan_connection_mode_discovery_secure,
            wlan_connection_mode_discovery_unsecure,
            wlan_connection_mode_auto,
            wlan_connection_mode_invalid
        }
        public enum WLAN_INTERFACE_STATE: int
        {
            wlan_interface_state_not_ready,
            wlan_interface_state_connected,
            wlan_interface_state_ad_hoc_network_formed,
            wlan_interface_state_disconnecting,
            wlan_interface_state_disconnected,
            wlan_interface_state_associating,
            wlan_interface_state_discovering,
            wlan_interface_state_authenticating
        }

        public enum WLAN_OPCODE_VALUE_TYPE: int
        {
            wlan_opcode_value_type_query_only,
            wlan_opcode_value_type_set_by_group_policy,
            wlan_opcode_value_type_set_by_user,
            wlan_opcode_value_type_invalid
        }

        public enum WLAN_INTF_OPCODE: int
        {
            wlan_intf_opcode_autoconf_start = 0,
            wlan_intf_opcode_autoconf_enabled = 1,
            wlan_intf_opcode_background_scan_enabled = 2,
            wlan_intf_opcode_media_streaming_mode = 3,
            wlan_intf_opcode_radio_state = 4,
            wlan_intf_opcode_bss_type = 5,
            wlan_intf_opcode_interface_state = 6,
            wlan_intf_opcode_current_connection = 7,
            wlan_intf_opcode_channel_number = 8,
            wlan_intf_opcode_supported_infrastructure_auth_cipher_pairs = 9,
            wlan_intf_opcode_supported_adhoc_auth_cipher_pairs = 10,
            wlan_intf_opcode_supported_country_or_region_string_list = 11,
            wlan_intf_opcode_current_operation_mode = 12,
            wlan_intf_opcode_supported_safe_mode = 13,
            wlan_intf_opcode_certified_safe_mode = 14,
            wlan_intf_opcode_hosted_network_capable = 15,
            wlan_intf_opcode_management_frame_protection_capable = 16,
            wlan_intf_opcode_autoconf_end = 0x0fffffff,
            wlan_intf_opcode_msm_start = 0x10000100,
            wlan_intf_opcode_statistics = 0x10000101,
            wlan_intf_opcode_rssi = 0x10000102,
            wlan_intf_opcode_msm_end = 0x1fffffff,
            wlan_intf_opcode_security_start = 0x20010000,
            wlan_intf_opcode_security_end = 0x2fffffff,
            wlan_intf_opcode_ihv_start = 0x30000000,
            wlan_intf_opcode_ihv_end = 0x3fffffff
        }
        public enum DOT11_PHY_TYPE : Int32
        {
            dot11_phy_type_unknown = 0,
            dot11_phy_type_any = dot11_phy_type_unknown,
            dot11_phy_type_fhss = 1,
            dot11_phy_type_dsss = 2,
            dot11_phy_type_irbaseband = 3,
            dot11_phy_type_ofdm = 4,
            dot11_phy_type_hrdsss = 5,
            dot11_phy_type_erp = 6,  // Extended Rate Phy
            dot11_phy_type_ht = 7,  // High throughput
            dot11_phy_type_IHV_start = 8,
            dot11_phy_type_IHV_end = 9
        }
        public enum DOT11_BSS_TYPE
        {
            dot11_BSS_type_infrastructure = 1,
            dot11_BSS_type_independent = 2,
            dot11_BSS_type_any = 3,
        }
        public enum DOT11_AUTH_ALGORITHM : Int32
        {
            DOT11_AUTH_ALGO_80211_OPEN = 1,
            DOT11_AUTH_ALGO_80211_SHARED_KEY = 2,
            DOT11_AUTH_ALGO_WPA = 3,
            DOT11_AUTH_ALGO_WPA_PSK = 4,
            DOT11_AUTH_ALGO_WPA_NONE = 5,
            DOT11_AUTH_ALGO_RSNA = 6,
            DOT11_AUTH_ALGO_RSNA_PSK = 7,
            DOT11_AUTH_ALGO_IHV_START = unchecked((Int32)0x80000000),
            DOT11_AUTH_ALGO_IHV_END = unchecked((Int32)0xffffffff)
        }
        public enum DOT11_CIPHER_ALGORITHM : Int32
        {
            DOT11_CIPHER_ALGO_NONE = 0x00,
            DOT11_CIPHER_ALGO_WEP40 = 0x01,
            DOT11_CIPHER_ALGO_TKIP = 0x02,
            DOT11_CIPHER_ALGO_CCMP = 0x04,
            DOT11_CIPHER_ALGO_WEP104 = 0x05,
            DOT11_CIPHER_ALGO_WPA_USE_GROUP = 0x100,
            DOT11_CIPHER_ALGO_RSN_USE_GROUP = 0x100,
            DOT11_CIPHER_ALGO_WEP = 0x101,
            DOT11_CIPHER_ALGO_IHV_START = unchecked((Int32)0x80000000),
            DOT11_CIPHER_ALGO_IHV_END = unchecked((Int32)0xffffffff)
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DOT11_MAC_ADDRESS
        {
            public Byte one;
            public Byte two;
            public Byte three;
            public Byte four;
            public Byte five;
            public Byte six;
        }
        public struct DOT11_SSID
        {
            public UInt32 SSIDLength;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String SSID;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_CONNECTION_ATTRIBUTES
        {
            public WLAN_INTERFACE_STATE IsState;
            public WLAN_CONNECTION_MODE WlanConnectionMode;
            
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public String ProfileName;
            public WLAN_ASSOCIATION_ATTRIBUTES WlanAssociationAttributes;
            public WLAN_SECURITY_ATTRIBUTES WlanSecurityAttributes;
        }

        public struct WLAN_SECURITY_ATTRIBUTES
        {
            [MarshalAs(UnmanagedType.Bool)]
            public Boolean SecurityEnabled;
            [MarshalAs(UnmanagedType.Bool)]
            public Boolean OneXEnabled;
            public DOT11_AUTH_ALGORITHM Dot11AuthAlgorithm;
            public DOT11_CIPHER_ALGORITHM Dot11CipherAlgorithm;
        }
        public struct WLAN_ASSOCIATION_ATTRIBUTES
        {

            public DOT11_SSID Dot11Ssid;
            public DOT11_BSS_TYPE Dot11BssType;
            public DOT11_MAC_ADDRESS Dot11Bssid;
            public DOT11_PHY_TYPE Dot11PhyType;
            public UInt32 Dot11PhyIndex;
            public UInt32 WlanSignalQuality;
            public UInt32 RxRate;
            public UInt32 TxRate;
        }

        [DllImport("wlanapi.dll", EntryPoint = "WlanCloseHandle", CallingConvention = CallingConvention.StdCall)]
        public static extern Win32Error WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        [DllImport("wlanapi.dll", EntryPoint = "WlanOpenHandle", CallingConvention = CallingConvention.StdCall)]
        public static extern Win32Error WlanOpenHandle(UInt32 dwClientVersion, IntPtr pReserved, out UInt32 pdwNegotiatedVersion, out IntPtr phClientHandle);

        [DllImport("wlanapi.dll", EntryPoint = "WlanQueryInterface", CallingConvention = CallingConvention.StdCall)]
        public static extern Win32Error WlanQueryInterface(IntPtr hClientHandle, ref Guid pInterfaceGuid, UnsafeNativeMethods.WLAN_INTF_OPCODE opCode, IntPtr pReserved, out UInt32 pdwDataSize, out IntPtr ppData, ref UnsafeNativeMethods.WLAN_OPCODE_VALUE_TYPE pWlanOpcodeValueType);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UnsafeNativeMethods.WLAN_CONNECTION_ATTRIBUTES QueryWirelessInterfaceInfo(Guid adapterId)
        {
            Win32Error result = UnsafeNativeMethods.WlanOpenHandle(1, IntPtr.Zero, out uint negotiated, out IntPtr pHandle);
            result.ToHRESULT().ThrowIfFailed();

            var type = UnsafeNativeMethods.WLAN_OPCODE_VALUE_TYPE.wlan_opcode_value_type_invalid;
            result = UnsafeNativeMethods.WlanQueryInterface(pHandle, ref adapterId, WLAN_INTF_OPCODE.wlan_intf_opcode_current_connection, IntPtr.Zero, out uint dataSize, out IntPtr pData, ref type);
            result.ToHRESULT().ThrowIfFailed();

            WLAN_CONNECTION_ATTRIBUTES attribute = (WLAN_CONNECTION_ATTRIBUTES)Marshal.PtrToStructure(pData, typeof(WLAN_CONNECTION_ATTRIBUTES));

            // The handle needs to be closed after
            result = UnsafeNativeMethods.WlanCloseHandle(pHandle, IntPtr.Zero);
            result.ToHRESULT().ThrowIfFailed();

            return attribute;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean IsWirelessNetworkSafe(Guid adapterId)
        {
            WLAN_CONNECTION_ATTRIBUTES connectionInfo =  QueryWirelessInterfaceInfo(adapterId);

            return connectionInfo.WlanSecurityAttributes.SecurityEnabled;
        }
    }
}
