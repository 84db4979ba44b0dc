using System.Collections.Generic;
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about the end of a roaming event, when a device has switched from one access point to another within the same network.
/// </summary>
public sealed record RoamingEndNotification : MediaSpecificNotification
{
    /// <summary>
    /// Gets detailed information about the network conditions related to the end of the roaming.
    /// </summary>
    public WlanMsmNotificationData Details { get; internal init; }


    /// <inheritdoc />
    public override string ToString()
    {
        // "MsmRoamingEnd" is the fixed label. The space before "}" depends on PrintMembers, which
        // always returns true in this record.
        var output = new StringBuilder();
        _ = output.Append("MsmRoamingEnd");
        _ = output.Append(" { ");
        if (PrintMembers(output))
        {
            _ = output.Append(' ');
        }
        _ = output.Append('}');
        return output.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        // Base members come first. The ", " is written only if the base printed something, so that
        // "Details = " is never preceded by a lone comma.
        if (base.PrintMembers(builder))
        {
            _ = builder.Append(", ");
        }
        _ = builder.Append("Details = ");
        // Details is appended in the same position as in the other records that carry Details, so
        // their output looks alike.
        _ = builder.Append(Details);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode() => (base.GetHashCode() * -1521134295) + EqualityComparer<WlanMsmNotificationData>.Default.GetHashCode(Details);

    /// <inheritdoc />
    public bool Equals(RoamingEndNotification other) => ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<WlanMsmNotificationData>.Default.Equals(Details, other.Details));
}
