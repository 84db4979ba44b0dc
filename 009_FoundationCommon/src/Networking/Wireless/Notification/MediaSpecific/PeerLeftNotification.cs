using System.Collections.Generic;
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about a peer leaving the wireless network.
/// </summary>
public sealed record PeerLeftNotification : MediaSpecificNotification
{
    /// <summary>
    /// Gets detailed information about the network conditions related to the peer departure.
    /// </summary>
    public WlanMsmNotificationData Details { get; internal init; }


    /// <inheritdoc />
    public override string ToString()
    {
        // The output is "MsmPeerLeft { <members> }". The trailing space before "}" is added only
        // when PrintMembers returns true, which it always does here.
        var output = new StringBuilder();
        _ = output.Append("MsmPeerLeft");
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
        // A ", " is added only if base members came first, so the list never begins with a comma.
        if (base.PrintMembers(builder))
        {
            _ = builder.Append(", ");
        }
        _ = builder.Append("Details = ");
        // Always returning true means ToString always adds the space before the closing brace.
        _ = builder.Append(Details);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode() => (base.GetHashCode() * -1521134295) + EqualityComparer<WlanMsmNotificationData>.Default.GetHashCode(Details);

    /// <inheritdoc />
    public bool Equals(PeerLeftNotification other) => ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<WlanMsmNotificationData>.Default.Equals(Details, other.Details));
}
