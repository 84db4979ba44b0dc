using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
///     Auto Configuration notification indicating that the operational state has changed.
/// </summary>
public sealed record OperationalStateChangedNotification : AutoConfigurationNotification
{
    /// <inheritdoc/>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("OperationalStateChangedNotification");
        sb.Append(" { ");
        // PrintMembers returns true only when the base wrote members; otherwise the result reads
        // "OperationalStateChangedNotification { }".
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }

        sb.Append('}');
        return sb.ToString();
    }

    /// <inheritdoc/>
    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }

    /// <inheritdoc/>
    public override int GetHashCode() => base.GetHashCode();

    /// <inheritdoc/>
    public bool Equals(OperationalStateChangedNotification? other)
    {
        // The reference check short-circuits self comparison; otherwise equality rests entirely on
        // the base record, since this type adds no members of its own.
        return (object)this == other || base.Equals(other);
    }

    /// <summary>
    ///     Copy constructor.
    /// </summary>
    /// <param name="original">
    ///     The original.
    /// </param>
    private OperationalStateChangedNotification(OperationalStateChangedNotification original)
        : base(original)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="OperationalStateChangedNotification" /> class.
    /// </summary>
    public OperationalStateChangedNotification()
    {
    }
}
