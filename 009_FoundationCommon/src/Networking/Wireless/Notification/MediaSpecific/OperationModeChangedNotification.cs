/*
 * Reports a new operational mode as a single Dot11OperationMode value and extends the record
 * members to include it. PrintMembers writes it as "Mode = " plus the enum's text, while
 * GetHashCode and Equals fold it in after the MediaSpecificNotification result. ToString wraps the
 * printed members under the label "OperationModeChange".
 */
using System.Collections.Generic;
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about a change in the operational mode of a wireless network.
/// </summary>
public sealed record OperationModeChangedNotification : MediaSpecificNotification
{
    /// <summary>
    /// Gets the new operational mode of the network.
    /// </summary>
    public Dot11OperationMode OperationMode { get; internal init; }


    /// <inheritdoc />
    public override string ToString()
    {
        var output = new StringBuilder();
        _ = output.Append("OperationModeChange");
        _ = output.Append(" { ");
        // This is always true here, since the mode is always written.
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
        // A comma separator is added only if the base chain wrote members first.
        if (base.PrintMembers(builder))
        {
            _ = builder.Append(", ");
        }
        _ = builder.Append("Mode = ");
        // The enum's ToString gives its member name, or the number for a value with no named
        // member.
        _ = builder.Append(OperationMode.ToString());
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode() => (base.GetHashCode() * -1521134295) + EqualityComparer<Dot11OperationMode>.Default.GetHashCode(OperationMode);

    /// <inheritdoc />
    public bool Equals(OperationModeChangedNotification other) => ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<Dot11OperationMode>.Default.Equals(OperationMode, other.OperationMode));
}
