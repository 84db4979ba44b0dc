using System.Runtime.CompilerServices;

using Foundation.Common;

namespace Foundation.Common.Data
{
  /// <summary>
  /// Provides extension methods for the Foundation.Common.Data.IReadOnlyDataStorage interface.
  /// </summary>
  public static class DataStorageExtensions
  {
    /// <summary>
    /// Attempts to read the object of the specified name from the data storage. 
    /// </summary>
    /// <typeparam name="T">The expected type of the object.</typeparam>
    /// <param name="dataStorage">The data storage object to read from.</param>
    /// <param name="objectName">The name of the object to read.</param>
    /// <param name="data">The receiving of the object.</param>
    /// <returns>True if the object named could be read from the data storage;
    /// otherwise, false.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">The <paramref name="dataStorage" /> is null.</exception>
    /// <exception cref="System.ObjectDisposedException">Once the data storage has been disposed, any further operations are prohibited.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool TryRead<T>(this IReadOnlyDataStorage dataStorage, string objectName, out T data)
    {
      Guard.ThrowIfNullArgument(dataStorage, "dataStorage");

      // Set before the read so data holds default(T) whenever false is returned.
      data = default(T);
      object dataContract;

      // Passing typeof(T) lets the storage deserialize to the expected type; the object name goes
      // through unchecked here.
      if (!dataStorage.TryRead(objectName, typeof(T), out dataContract))
      {
        return false;
      }

      // An explicit cast, so a stored object of an incompatible type throws InvalidCastException
      // instead of returning false.
      data = (T)dataContract;

      return true;
    }

    /// <summary>
    /// Reads the contents of the named object and returns it. If the named object
    /// does not exist, the default value is returned. If the underlying reader
    /// cannot cast the stored object to the specified type, an exception is thrown.
    /// </summary>
    /// <typeparam name="T">The type of object expected to be read.</typeparam>
    /// <param name="dataStorage">The data storage object to read from.</param>
    /// <param name="objectName">The name of the object to read.</param>
    /// <param name="defaultValue">The value to be return if the named object does
    /// not exist.
    /// </param>
    /// <returns>The object instance, or defaultValue if the storage object does not
    /// exist.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">The <paramref name="dataStorage" /> is null.</exception>
    /// <exception cref="System.ObjectDisposedException">Once the data storage has been disposed, any further operations are prohibited.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T Read<T>(this IReadOnlyDataStorage dataStorage, string objectName, T defaultValue)
    {
      Guard.ThrowIfNullArgument(dataStorage, "dataStorage");

      T data;

      // Resolves to the generic TryRead above, not the storage's own overload, so a cast failure
      // propagates as an exception.
      if (!dataStorage.TryRead(objectName, out data))
      {
        // Returned only when the object is absent; a stored null or zero is returned as read, not
        // replaced.
        return defaultValue;
      }

      return data;
    }
  }
}
