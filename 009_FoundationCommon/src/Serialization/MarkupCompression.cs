namespace Foundation.Common.Serialization;

/// <summary>
/// Specifies compression behavior.
/// </summary>
public enum MarkupCompression
{
    /// <summary>Enables graph compressing for large objects.</summary>
    Enable,
    /// <summary>Forces to use graph compressing.</summary>
    Force,
    /// <summary>Disables graph compressing.</summary>
    Disable
}
