using System.IO;

namespace Foundation.Common.Serialization;

/// <summary>
/// Provides an interface for serializer proxy.
/// </summary>
public interface ISerializerProxy
{
    /// <summary>
    /// Writes an object into stream.
    /// </summary>
    /// <param name="stream">A stream to write.</param>
    /// <param name="graph">An object to write.</param>
    void WriteObject(Stream stream, object graph);

    /// <summary>
    /// Reads an object from stream.
    /// </summary>
    /// <returns>A read object.</returns>
    /// <param name="stream">A stream to read.</param>
    object? ReadObject(Stream stream);
}

/// <summary>
/// Provides an interface for generic serializer proxy.
/// </summary>
/// <typeparam name="TContract">A type of contract.</typeparam>
public interface ISerializerProxy<TContract>
{
    /// <summary>
    /// Writes an object into stream.
    /// </summary>
    /// <param name="stream">A stream to write.</param>
    /// <param name="graph">An object to write.</param>
    void WriteObject(Stream stream, TContract graph);

    /// <summary>
    /// Reads an object from stream.
    /// </summary>
    /// <returns>A read object.</returns>
    /// <param name="stream">A stream to read.</param>
    TContract? ReadObject(Stream stream);
}
