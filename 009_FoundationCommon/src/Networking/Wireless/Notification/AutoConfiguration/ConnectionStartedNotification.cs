using System.Collections.Generic;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
///  Auto Configuration notification indicating that a connection has been started.
/// </summary>
public sealed record ConnectionStartedNotification : AutoConfigurationNotification
{
    /// <summary>
    ///     Gets the connection details.
    /// </summary>
    public WlanConnectionNotificationData Details { get; internal init; }

    /// <inheritdoc/>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("ConnectionStartedNotification");
        sb.Append(" { ");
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
        // The separator is written only when the base printed something, so output never starts
        // with a stray ", ".
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Details = ");
        builder.Append(this.Details);
        // Always true because Details is always printed, which tells ToString to add the space
        // before the closing brace.
        return true;
    }

    /// <inheritdoc/>
    public override int GetHashCode() => base.GetHashCode() * -1521134295 + EqualityComparer<WlanConnectionNotificationData>.Default.GetHashCode(this.Details);

    /// <inheritdoc/>
    public bool Equals(ConnectionStartedNotification? other)
    {
        // Base equality runs first and also covers a null other, so other.Details is reached only
        // when other is non-null. Equal Details and base state give equality.
        return (object)this == other || (base.Equals(other) && EqualityComparer<WlanConnectionNotificationData>.Default.Equals(this.Details, other.Details));
    }

    /// <summary>
    ///     Copy constructor.
    /// </summary>
    /// <param name="original">
    ///     The original.
    /// </param>
    private ConnectionStartedNotification(ConnectionStartedNotification original)
        : base(original)
        => this.Details = original.Details;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ConnectionStartedNotification" /> class.
    /// </summary>
    public ConnectionStartedNotification()
    {
    }
}
