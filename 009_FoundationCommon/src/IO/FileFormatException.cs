namespace Foundation.Common.IO;

using System;
using System.Runtime.Serialization;

#pragma warning disable CA1032 // Implement standard exception constructors

/// <summary> The exception that is thrown when a file has an invalid file format. </summary>
[Serializable]
public class FileFormatException : FormatException
{
    /// <summary> URI describing the location of the error. </summary>
    private readonly Uri? _sourceUri;

    /// <summary> Initializes a new instance of the FileFormatException class. </summary>
    /// <param name="message"> A message that describes the error. </param>
    public FileFormatException(string message) : base(message)
    {
    }

    /// <summary> Initializes a new instance of the FileFormatException class. </summary>
    /// <param name="message">       A message that describes the error. </param>
    /// <param name="innerException"> The exception that is the cause. </param>
    public FileFormatException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary> Initializes a new instance of the FileFormatException class. </summary>
    /// <param name="sourceUri"> The location source of the error. </param>
    /// <param name="message">   A message that describes the error. </param>
    public FileFormatException(Uri sourceUri, string message) : base(message) => _sourceUri = sourceUri;

    /// <summary> Initializes a new instance of the FileFormatException class. </summary>
    /// <param name="sourceUri">     The location source of the error. </param>
    /// <param name="message">       A message that describes the error. </param>
    /// <param name="innerException"> The exception that is the cause. </param>
    public FileFormatException(Uri sourceUri, string message, Exception innerException) : base(message, innerException) => _sourceUri = sourceUri;

    /// <summary> Initializes a new instance of the <see cref="FileFormatException"/> class from serialized data. </summary>
    /// <param name="info">    Serialization information object. </param>
    /// <param name="context"> Streaming context object. </param>
    protected FileFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        string url = info.GetString("SourceUri")!;
        // GetString yields null when the exception was saved without a source location, so this
        // check is still needed despite the null-forgiving operator.
        if (url != null)
        {
            // RelativeOrAbsolute accepts the relative URIs the public constructors allow, which an
            // absolute-only parse would reject.
            _sourceUri = new Uri(url, UriKind.RelativeOrAbsolute);
        }
    }

    /// <summary> Source uri. </summary>
    /// <value> The source uri. </value>
    public Uri? SourceUri => _sourceUri;

    /// <summary>
    /// Sets the <see cref="SerializationInfo"/> with the source uri and the data associated with
    /// this <see cref="Exception"/>.
    /// </summary>
    /// <param name="info">    Serialization information object. </param>
    /// <param name="context"> Streaming context object. </param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Runs before the base call so a null info is reported here.
        Foundation.Annotations.Check.NotNull(info, nameof(info));
        base.GetObjectData(info, context);
        // The key is always written, null included, because the deserialization constructor reads
        // "SourceUri" without checking that it exists, and a missing key makes that read throw.
        // The explicit string type keeps the entry typed when the value is null.
        info.AddValue("SourceUri", SourceUri?.GetComponents(UriComponents.SerializationInfoString, UriFormat.SafeUnescaped), typeof(string));
    }
}
#pragma warning restore CA1032 // Implement standard exception constructors
