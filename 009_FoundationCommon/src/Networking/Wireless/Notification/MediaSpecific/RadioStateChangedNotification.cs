using System.Collections.Generic;
using System.Text;
using Windows.Win32.NetworkManagement.WiFi;


namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

/// <summary>
/// Provides information about a change in the Wireless Lan radio state.
/// </summary>
public sealed record RadioStateChangedNotification : MediaSpecificNotification
{
    /// <summary>
    /// Gets the index of the physical radio device that has changed its state.
    /// </summary>
    public int PhysicalIndex { get; internal init; }

    /// <summary>
    /// Gets the new state of the software radio.
    /// </summary>
    public Dot11RadioState SoftwareRadioState { get; internal init; }

    /// <summary>
    /// Gets the new state of the hardware radio.
    /// </summary>
    public Dot11RadioState HardwareRadioState { get; internal init; }


    /// <inheritdoc />
    public override string ToString()
    {
        // The label "RadioStateChange" has no "Msm" prefix, and the printed member names must stay
        // in step with the three properties below.
        var output = new StringBuilder();
        _ = output.Append("RadioStateChange");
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
        // The comma goes in only after base output, so "PhysicalIndex = " leads when the base
        // prints nothing.
        if (base.PrintMembers(builder))
        {
            _ = builder.Append(", ");
        }
        // The order is fixed: index, software state, hardware state. The hash and equality below
        // use the same three fields.
        _ = builder.Append("PhysicalIndex = ");
        _ = builder.Append(PhysicalIndex.ToString());
        _ = builder.Append(", SoftwareRadioState = ");
        _ = builder.Append(SoftwareRadioState.ToString());
        _ = builder.Append(", HardwareRadioState = ");
        _ = builder.Append(HardwareRadioState.ToString());
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode() => ((((base.GetHashCode() * -1521134295) + EqualityComparer<int>.Default.GetHashCode(PhysicalIndex)) * -1521134295) + EqualityComparer<Dot11RadioState>.Default.GetHashCode(SoftwareRadioState)) * -1521134295 + EqualityComparer<Dot11RadioState>.Default.GetHashCode(HardwareRadioState);

    /// <inheritdoc />
    public bool Equals(RadioStateChangedNotification other) => ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<int>.Default.Equals(PhysicalIndex, other.PhysicalIndex) && EqualityComparer<Dot11RadioState>.Default.Equals(SoftwareRadioState, other.SoftwareRadioState) && EqualityComparer<Dot11RadioState>.Default.Equals(HardwareRadioState, other.HardwareRadioState));
}
