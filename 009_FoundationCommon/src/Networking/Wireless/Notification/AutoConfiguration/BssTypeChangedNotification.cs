using System.Collections.Generic;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
///     Auto Configuration notification indicating that the BSS Type has changed.
/// </summary>
public sealed record BssTypeChangedNotification : AutoConfigurationNotification
{
    /// <summary>
    ///     Gets the BSS type.
    /// </summary>
    public Dot11BssType BssType { get; internal init; }

    /// <inheritdoc/>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("BssTypeChangedNotification");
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

        builder.Append("BssType = ");
        builder.Append(this.BssType.ToString());
        // Always true because BssType is always printed, which tells ToString to add the space
        // before the closing brace.
        return true;
    }

    /// <inheritdoc/>
    public override int GetHashCode() => base.GetHashCode() * -1521134295 + EqualityComparer<Dot11BssType>.Default.GetHashCode(this.BssType);

    /// <inheritdoc/>
    public bool Equals(BssTypeChangedNotification? other)
    {
        // Base equality runs first and also covers a null other, so other.BssType is reached only
        // when other is non-null.
        return (object)this == other || (base.Equals(other) && EqualityComparer<Dot11BssType>.Default.Equals(this.BssType, other.BssType));
    }

    /// <summary>
    ///     Copy constructor.
    /// </summary>
    /// <param name="original">
    ///     The original.
    /// </param>
    private BssTypeChangedNotification(BssTypeChangedNotification original)
        : base(original)
        => this.BssType = original.BssType;

    /// <summary>
    ///     Initializes a new instance of the <see cref="BssTypeChangedNotification" /> class.
    /// </summary>
    public BssTypeChangedNotification()
    {
    }
}
