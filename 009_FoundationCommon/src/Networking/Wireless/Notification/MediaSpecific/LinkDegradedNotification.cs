/*
 * Marks a degraded Wi-Fi link as its own record type with no data of its own. Printing, hashing
 * and equality all defer to MediaSpecificNotification, so the type and its label are what set it
 * apart.
 */
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about a Wi-Fi network connection that has degraded.
/// </summary>
public sealed record LinkDegradedNotification : MediaSpecificNotification
{
    /// <inheritdoc />
    public override string ToString()
    {
        var output = new StringBuilder();
        _ = output.Append("MsmLinkDegraded");
        _ = output.Append(" { ");
        // If the base chain prints nothing, the space is skipped and the result is
        // "MsmLinkDegraded { }".
        if (PrintMembers(output))
        {
            _ = output.Append(' ');
        }
        _ = output.Append('}');
        return output.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);

    /// <inheritdoc />
    public override int GetHashCode() => base.GetHashCode();

    /// <inheritdoc />
    public bool Equals(LinkDegradedNotification other) => ReferenceEquals(this, other) || base.Equals(other);
}
