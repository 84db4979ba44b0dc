using System.Collections.Generic;
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about a peer joining the wireless network.
/// </summary>
public sealed record PeerJoinedNotification : MediaSpecificNotification
{
    /// <summary>
    /// Gets detailed information about the network conditions related to the peer joining.
    /// </summary>
    public WlanMsmNotificationData Details { get; internal init; }


    /// <inheritdoc />
    public override string ToString()
    {
        // The label "MsmPeerJoin" is fixed text and does not come from the type name, so renaming
        // the class leaves the output unchanged.
        var output = new StringBuilder();
        _ = output.Append("MsmPeerJoin");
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
        // The separator depends on the base output, so that "Details = " is the first member when
        // the base prints nothing.
        if (base.PrintMembers(builder))
        {
            _ = builder.Append(", ");
        }
        _ = builder.Append("Details = ");
        // Details is passed to the StringBuilder.Append overload that the compiler picks for its
        // type, so the printed text is whatever that overload produces.
        _ = builder.Append(Details);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode() => (base.GetHashCode() * -1521134295) + EqualityComparer<WlanMsmNotificationData>.Default.GetHashCode(Details);

    /// <inheritdoc />
    public bool Equals(PeerJoinedNotification other) => ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<WlanMsmNotificationData>.Default.Equals(Details, other.Details));
}
