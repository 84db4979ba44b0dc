using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
///     Auto Configuration notification indicating that the interface has been removed.
/// </summary>
public sealed record InterfaceRemovedNotification : AutoConfigurationNotification
{
    /// <inheritdoc/>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("InterfaceRemovedNotification");
        sb.Append(" { ");
        // PrintMembers returns true only when the base wrote members; otherwise the result reads
        // "InterfaceRemovedNotification { }".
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
    public bool Equals(InterfaceRemovedNotification? other)
    {
        // The reference check short-circuits self comparison; otherwise equality rests entirely on
        // the base record, since this type adds no members.
        return (object)this == other || base.Equals(other);
    }

    /// <summary>
    ///     Copy constructor.
    /// </summary>
    /// <param name="original">
    ///     The original.
    /// </param>
    private InterfaceRemovedNotification(InterfaceRemovedNotification original)
        : base(original)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="InterfaceRemovedNotification" /> class.
    /// </summary>
    public InterfaceRemovedNotification()
    {
    }
}
