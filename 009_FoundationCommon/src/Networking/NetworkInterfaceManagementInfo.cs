/*
 * Copies an interface row's index, metric and default-route flag into an immutable record, after
 * passing the row to Check.NotNull.
 */
using Foundation.Annotations;

namespace Foundation.Common.Networking;

public sealed record NetworkInterfaceManagementInfo
{
    public NetworkInterfaceIndex Index { get; }
    public int Metric { get; }
    public bool IgnoreDefaultRoutes { get; }

    internal NetworkInterfaceManagementInfo(IPInterfaceRow row)
    {
        Check.NotNull(row, nameof(row));
        Index = row.InterfaceIndex;
        Metric = row.Metric;
        IgnoreDefaultRoutes = row.DisableDefaultRoutes;
    }
}
