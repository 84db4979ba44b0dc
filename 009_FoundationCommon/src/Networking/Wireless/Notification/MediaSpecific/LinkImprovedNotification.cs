/*
 * Mirrors the degraded-link record for an improved link. It carries no data of its own and passes
 * printing, hashing and equality straight to MediaSpecificNotification, differing only in type and
 * in the label its ToString writes.
 */
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about a Wi-Fi network connection that has improved in quality.
/// </summary>
public sealed record LinkImprovedNotification : MediaSpecificNotification
{
    /// <inheritdoc />
    public override string ToString()
    {
        var output = new StringBuilder();
        _ = output.Append("MsmLinkImproved");
        _ = output.Append(" { ");
        // When the base chain writes members, the text becomes the label, " { ", those members, a
        // space and "}".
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
    public bool Equals(LinkImprovedNotification other) => ReferenceEquals(this, other) || base.Equals(other);
}
