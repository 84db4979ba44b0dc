/*
 * Represents a data-free auto-configuration notification whose text form, hash and equality come
 * entirely from the base record. Only the type name written by ToString sets it apart from its
 * sibling notifications.
 */
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

public sealed record BackgroundScanEnabledNotification : AutoConfigurationNotification
{
    /// <inheritdoc/>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("BackgroundScanEnabledNotification");
        sb.Append(" { ");
        // The space before the closing brace depends on whether the base wrote any members. With
        // none, the result is "BackgroundScanEnabledNotification { }".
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
    public bool Equals(BackgroundScanEnabledNotification? other)
    {
        // An identical reference short-circuits to true. Any other input, null included, is left
        // to the base equality check.
        return (object)this == other || base.Equals(other);
    }

    /// <summary>
    ///     Copy constructor.
    /// </summary>
    /// <param name="original">
    ///     The original.
    /// </param>
    private BackgroundScanEnabledNotification(BackgroundScanEnabledNotification original)
        : base(original)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="BackgroundScanEnabledNotification" /> class.
    /// </summary>
    public BackgroundScanEnabledNotification()
    {
    }
}
