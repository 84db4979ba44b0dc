using System;

namespace Foundation.Common.Serialization;

/// <summary>
/// Specifies markup type.
/// </summary>
[Serializable]
public enum MarkupType
{
    /// <summary>
    /// JSON format.
    /// </summary>
    Json,

    /// <summary>
    /// XML format.
    /// </summary>
    Xml,

    /// <summary>
    /// Binary format.
    /// The format of serialized data is platform dependent. It is recommended to use this format only for serialization and deserialization of completely in-process data.
    /// </summary>
    Binary
}
