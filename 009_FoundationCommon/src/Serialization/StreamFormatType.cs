namespace Foundation.Common.Serialization;

/// <summary>
/// Defines preextracting stream conversion algorithm.
/// </summary>
public enum StreamFormatType
{
    /// <summary>
    /// Undefined format.
    /// </summary>
    Undefined,

    /// <summary>
    /// UTF8-encoded string.
    /// </summary>
    Utf8String,

    /// <summary>
    /// Array of bytes.
    /// </summary>
    ByteArray
}
