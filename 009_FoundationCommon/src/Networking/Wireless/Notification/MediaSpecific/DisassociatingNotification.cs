/*
 * Represents a wireless disassociation event carrying one WlanMsmNotificationData payload. The
 * record members are written out by hand so that text output, hashing and equality include that
 * payload on top of whatever the MediaSpecificNotification chain contributes. ToString wraps the
 * output of PrintMembers in a fixed label and braces.
 */
using System.Collections.Generic;
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about a disassociation from a wireless network.
/// </summary>
public sealed record DisassociatingNotification : MediaSpecificNotification
{
    /// <summary>
    /// Gets detailed information about the disassociation.
    /// </summary>
    public WlanMsmNotificationData Details { get; internal init; }


    /// <inheritdoc />
    public override string ToString()
    {
        var output = new StringBuilder();
        _ = output.Append("MsmDisassociating");
        _ = output.Append(" { ");
        // PrintMembers here always returns true because it always writes Details, so the space
        // before the closing brace is always added.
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
        // The separator is written only when the base chain reports that it printed something, so
        // the text never starts with a comma.
        if (base.PrintMembers(builder))
        {
            _ = builder.Append(", ");
        }
        _ = builder.Append("Details = ");
        _ = builder.Append(Details);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode() => (base.GetHashCode() * -1521134295) + EqualityComparer<WlanMsmNotificationData>.Default.GetHashCode(Details);

    /// <inheritdoc />
    public bool Equals(DisassociatingNotification other) => ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<WlanMsmNotificationData>.Default.Equals(Details, other.Details));
}
