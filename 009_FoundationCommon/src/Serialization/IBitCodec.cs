using System.Diagnostics.CodeAnalysis;

namespace Foundation.Common.Serialization;

/// <summary>
/// Provides an interface to decode a byte array.
/// </summary>
/// <typeparam name="T">A type of decoding object.</typeparam>
public interface IInputBitCodec<out T>
{
    /// <summary>
    /// Decodes a byte array.
    /// </summary>
    /// <param name="bytes">An encoded byte array.</param>
    /// <returns>A decoded object</returns>
    [return: NotNullIfNotNull("bytes")]
    T Encode(byte[] bytes);
}

/// <summary>
/// Provides an interface to decode a byte array.
/// </summary>
public interface IInputBitCodec
{
    /// <summary>
    /// Decodes a byte array.
    /// </summary>
    /// <param name="bytes">An encoded byte array.</param>
    /// <returns>A decoded object</returns>
    [return: NotNullIfNotNull("bytes")]
    object? Encode(byte[] bytes);
}

/// <summary>
/// Provides an interface to encode an object into a byte array.
/// </summary>
/// <typeparam name="T">A type of encoding object.</typeparam>
public interface IOutputBitCodec<in T>
{
    /// <summary>
    /// Encodes an object.
    /// </summary>
    /// <param name="value">A concrete type of encoding object.</param>
    /// <returns>An encoded byte array</returns>
    [return: NotNullIfNotNull("value")]
    byte[] Encode(T value);
}

/// <summary>
/// Provides an interface to encode an object into a byte array.
/// </summary>
public interface IOutputBitCodec
{
    /// <summary>
    /// Encodes an object.
    /// </summary>
    /// <param name="value">A concrete type of encoding object.</param>
    /// <returns>An encoded byte array</returns>
    [return: NotNullIfNotNull("value")]
    byte[]? Encode(object value);
}
