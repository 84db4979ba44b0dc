using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
///     Auto Configuration notification indicating that a network is no longer available.
/// </summary>
public sealed record NetworkNotAvailableNotification : AutoConfigurationNotification
{
    /// <inheritdoc/>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("NetworkNotAvailableNotification");
        sb.Append(" { ");
        // PrintMembers returns true only when the base wrote members; otherwise the result reads
        // "NetworkNotAvailableNotification { }".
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
    public bool Equals(NetworkNotAvailableNotification? other)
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
    private NetworkNotAvailableNotification(NetworkNotAvailableNotification original)
        : base(original)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="NetworkNotAvailableNotification" /> class.
    /// </summary>
    public NetworkNotAvailableNotification()
    {
    }
}
