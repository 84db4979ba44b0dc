using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
///     Auto Configuration notification indicating that a network is available.
/// </summary>
public sealed record NetworkAvailableNotification : AutoConfigurationNotification
{
    /// <inheritdoc/>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("NetworkAvailableNotification");
        sb.Append(" { ");
        // PrintMembers returns true only when the base wrote members; otherwise the result reads
        // "NetworkAvailableNotification { }".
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
    public bool Equals(NetworkAvailableNotification? other)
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
    private NetworkAvailableNotification(NetworkAvailableNotification original)
        : base(original)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="NetworkAvailableNotification" /> class.
    /// </summary>
    public NetworkAvailableNotification()
    {
    }
}
