namespace Foundation.Common.Security.Instance;

/// <summary>
/// Fixed version constants governing the layout of instance-id components.
/// </summary>
public static class InstanceIdVersions
{
    /// <summary>
    /// Version byte for pre-existing instance-id layouts.
    /// </summary>
    public const byte LegacyVersion = 1;

    /// <summary>
    /// The version used when none is specified explicitly.
    /// </summary>
    public const byte DefaultVersion = 4;

    /// <summary>
    /// Minimum supported instance-id layout version, inclusive.
    /// </summary>
    public const byte MinVersion = 1;

    /// <summary>
    /// Maximum supported instance-id layout version, inclusive.
    /// </summary>
    public const byte MaxVersion = 4;
}
