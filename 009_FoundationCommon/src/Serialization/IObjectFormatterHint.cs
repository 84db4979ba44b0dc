namespace Foundation.Common.Serialization;

/// <summary>
/// Provides an interface for representation a object formatter hint.
/// </summary>
public interface IObjectFormatterHint
{
    /// <summary>
    /// Type of markup format.
    /// </summary>
    MarkupType MarkupType { get; }
    /// <summary>
    /// Type of markup compression.
    /// </summary>
    MarkupCompression Compression { get; }
    /// <summary>
    /// Secure serialization.
    /// </summary>
    bool Secure { get; }
}
