/*
 * Abstract record between WlanNotification and the media-specific events. It adds no state and
 * passes printing, hashing and equality through to WlanNotification. Its ToString writes a generic
 * label that each shown subclass replaces with its own.
 */
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Base class for notifications about Media Specific conditions.
/// </summary>
public abstract record MediaSpecificNotification : WlanNotification
{
    /// <inheritdoc />
    public override string ToString()
    {
        var output = new StringBuilder();
        _ = output.Append("MsmGeneric");
        _ = output.Append(" { ");
        // PrintMembers is virtual, so this call also picks up the fields written by a subclass
        // override.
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
    public virtual bool Equals(MediaSpecificNotification other) => ReferenceEquals(this, other) || base.Equals(other);
}
