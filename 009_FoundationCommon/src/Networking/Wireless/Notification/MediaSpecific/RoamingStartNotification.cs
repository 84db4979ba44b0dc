using System.Collections.Generic;
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about the initiation of roaming, when a device is in the process of switching from one access point to another within the same network.
/// </summary>
public sealed record RoamingStartNotification : MediaSpecificNotification
{
    /// <summary>
    /// Gets detailed information about the network conditions related to the start of the roaming.
    /// </summary>
    public WlanMsmNotificationData Details { get; internal init; }


    /// <inheritdoc />
    public override string ToString()
    {
        // "MsmRoamingStart" is the fixed label. The space before "}" depends on PrintMembers
        // reporting output, which this override always does.
        var output = new StringBuilder();
        _ = output.Append("MsmRoamingStart");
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
        // A separator is needed only after base output. Without this check, an empty base would
        // leave the text reading "{ , Details = ... }".
        if (base.PrintMembers(builder))
        {
            _ = builder.Append(", ");
        }
        _ = builder.Append("Details = ");
        // The Details text comes from the StringBuilder.Append overload that the compiler picks
        // for its type. Returning true below makes ToString add the trailing space.
        _ = builder.Append(Details);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode() => (base.GetHashCode() * -1521134295) + EqualityComparer<WlanMsmNotificationData>.Default.GetHashCode(Details);

    /// <inheritdoc />
    public bool Equals(RoamingStartNotification other) => ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<WlanMsmNotificationData>.Default.Equals(Details, other.Details));
}
