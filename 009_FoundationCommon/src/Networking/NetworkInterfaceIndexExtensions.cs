using Foundation.Common.Interop;
using Foundation.Networking;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.NetworkInformation;

namespace Foundation.Common.Networking
{
    #nullable enable
    /// <summary>
    /// Provides helper methods for finding information about the network interfaces in the system.
    /// </summary>
    public static class NetworkInterfaceIndexExtensions
    {
        /// <summary>
        /// Finds the lowest network interface in the stack that the network interface <paramref name="index"/> is stacked on top of.
        /// </summary>
        /// <param name="index">The index of the network interface to look for in the interface stacking table.</param>
        /// <returns>
        /// The provided <paramref name="index"/> if it is not stacked on top of another network interface; 
        /// otherwise the index of the lowest interface in the stack for the provided <paramref name="index"/>.
        /// </returns>
        public static NetworkInterfaceIndex GetTheLowestInterfaceInStack(this NetworkInterfaceIndex index)
        {
            // These sentinel indexes have no entry worth walking in the stack table, so the native
            // enumeration is skipped.
            if (index == NetworkInterfaceIndex.Unknown
                || index == NetworkInterfaceIndex.Loopback
                || index == NetworkInterfaceIndex.IPv6Loopback)
            {
                return index;
            }

            // The table is read once so every step of the walk sees the same snapshot.
            var ifStackTableRows = UnsafeNativeMethods.EnumIfStackTable().ToArray();
            var resultIndex = index;
            // Each pass moves one layer down, e.g. 12 on 7 on 3 yields 3; the loop stops when no
            // row has the current index as its higher layer and a non-zero lower layer. A cycle in
            // the table would keep it looping.
            while (true)
            {
                var found = false;
                foreach (var row in ifStackTableRows)
                {
                    // Only the first matching row is followed, so an interface stacked on several
                    // lower ones takes the first in table order.
                    if (row.HigherLayerInterfaceIndex == (int)resultIndex
                        && row.LowerLayerInterfaceIndex != 0)
                    {
                        resultIndex = (NetworkInterfaceIndex)(int)row.LowerLayerInterfaceIndex;
                        found = true;
                        break;
                    }
                }

                if (!found) break;
            }

            return resultIndex;
        }

        /// <summary>
        /// Returns the <see cref="NetworkInterfaceType"/> for this network interface.
        /// </summary>
        public static NetworkInterfaceType GetNetworkInterfaceType(this NetworkInterfaceIndex index)
        {
            // Missing or invalid interfaces report Unknown instead of throwing; other native
            // errors still throw.
            if (index == NetworkInterfaceIndex.Unknown
                || !TryGetIfRow2(index, out var ifRow))
            {
                return NetworkInterfaceType.Unknown;
            }

            return ifRow.Type;
        }

        /// <summary>
        /// Returns the Globally Unique Identifier (GUID) for this network interface.
        /// </summary>
        public static Guid GetNetworkInterfaceGuid(this NetworkInterfaceIndex index)
        {
            // Unlike the type lookup, this throws NetworkInformationException when the interface
            // cannot be read.
            var ifRow = GetIfRow2(index);
            return ifRow.InterfaceGuid;
        }

        /// <summary>
        /// Creates a new <see cref="NetworkInterfaceIndex"/> from the provided Globally Unique Identifier (GUID).
        /// </summary>
        public static bool TryCreateFromGuid(Guid interfaceGuid, out NetworkInterfaceIndex index)
        {
            // Returns the first interface whose GUID matches; index stays default when none does.
            foreach (var ifRow in UnsafeNativeMethods.EnumIfTable())
            {
                if (ifRow.InterfaceGuid == interfaceGuid)
                {
                    index = (NetworkInterfaceIndex)(int)ifRow.InterfaceIndex;
                    return true;
                }
            }

            index = default;
            return false;
        }

        /// <summary>
        /// Gets the <see cref="NetworkInterface"/> that matches the provided network interface index.
        /// </summary>
        public static bool TryGetNetworkInterfaceByIndex(
            this NetworkInterfaceIndex index,
            [NotNullWhen(true)] out NetworkInterface? @interface)
        {
            try
            {
                // SingleOrDefault throws if more than one adapter matches the index; only
                // NetworkInformationException is caught here.
                @interface = NetworkInterface.GetAllNetworkInterfaces()
                    .SingleOrDefault(x => x.Match(index));
            }
            catch (NetworkInformationException)
            {
                @interface = null;
            }

            return @interface != null;
        }

        /// <summary>
        /// Returns <c>true</c> if the network interface is a tunneled interface.
        /// </summary>
        public static bool IsTunnel(this NetworkInterfaceIndex index)
        {
            // Any failure to read the interface row counts as not a tunnel.
            try
            {
                var ifRow = GetIfRow2(index);
                return NetworkInterfaceExtensions.IsTunnel(ifRow.Type, ifRow.Description);
            }
            catch (NetworkInformationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the network interface is up.
        /// </summary>
        public static bool IsUp(this NetworkInterfaceIndex index)
        {
            // Any failure to read the interface row counts as down.
            try
            {
                return GetIfRow2(index).OperStatus == UnsafeNativeMethods.NetworkInterfaceOperationalStatus.Up;
            }
            catch (NetworkInformationException)
            {
                return false;
            }
        }

        public static bool IsUnknown(this NetworkInterfaceIndex index)
        {
            return index == NetworkInterfaceIndex.Unknown;
        }

        private static UnsafeNativeMethods.MIB_IF_ROW2 GetIfRow2(NetworkInterfaceIndex index)
        {
            // GetIfEntry2 finds the row by the index set in the input structure and fills in the
            // rest.
            var ifRow = new UnsafeNativeMethods.MIB_IF_ROW2 { InterfaceIndex = (uint)(int)index };
            UnsafeNativeMethods.GetIfEntry2(ref ifRow).ThrowIfError();
            return ifRow;
        }

        private static bool TryGetIfRow2(NetworkInterfaceIndex index, out UnsafeNativeMethods.MIB_IF_ROW2 ifRow)
        {
            ifRow = new UnsafeNativeMethods.MIB_IF_ROW2 { InterfaceIndex = (uint)(int)index };
            var result = UnsafeNativeMethods.GetIfEntry2(ref ifRow);
            // File-not-found and invalid-parameter both mean there is no such interface, so they
            // give false rather than an exception.
            if (result == Win32Error.ERROR_FILE_NOT_FOUND)
            {
                return false;
            }

            if (result == Win32Error.ERROR_INVALID_PARAMETER)
            {
                return false;
            }

            result.ThrowIfError();
            return true;
        }
    }
}
