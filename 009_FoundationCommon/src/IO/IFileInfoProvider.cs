using System;
using System.Threading.Tasks;

namespace Foundation.Common.IO;

/// <summary>
/// Provides a file information.
/// </summary>
public interface IFileInfoProvider
{
    /// <summary>
    /// Returns the file creation time.
    /// </summary>
    /// <param name="filePath">File path.</param>
    /// <exception cref="System.UnauthorizedAccessException">UnauthorizedAccessException.</exception>
    /// <exception cref="System.IO.DirectoryNotFoundException">DirectoryNotFoundException.</exception>
    /// <exception cref="System.IO.FileNotFoundException">FileNotFoundException.</exception>
    /// <exception cref="System.NotSupportedException">NotSupportedException.</exception>
    DateTimeOffset GetFileCreationTime(string filePath);

    /// <summary>
    /// Returns the file last access time.
    /// </summary>
    /// <param name="filePath">File path.</param>
    /// <exception cref="System.UnauthorizedAccessException">UnauthorizedAccessException.</exception>
    /// <exception cref="System.IO.DirectoryNotFoundException">DirectoryNotFoundException.</exception>
    /// <exception cref="System.IO.FileNotFoundException">FileNotFoundException.</exception>
    /// <exception cref="System.NotSupportedException">NotSupportedException.</exception>
    DateTimeOffset GetFileLastAccessTime(string filePath);

    /// <summary>
    /// Returns the file last write time.
    /// </summary>
    /// <param name="filePath">File path.</param>
    /// <exception cref="System.UnauthorizedAccessException">UnauthorizedAccessException.</exception>
    /// <exception cref="System.IO.DirectoryNotFoundException">DirectoryNotFoundException.</exception>
    /// <exception cref="System.IO.FileNotFoundException">FileNotFoundException.</exception>
    /// <exception cref="System.NotSupportedException">NotSupportedException.</exception>
    DateTimeOffset GetFileLastWriteTime(string filePath);

    /// <summary>
    /// Reads a content stored inside alternate data stream of specified.
    /// </summary>
    /// <param name="filePath">A path of file.</param>
    /// <param name="streamName">A name of alternate data stream.</param>
    /// <returns>A content stored inside alternate data stream of specified or null if failed to read.</returns>
    string? ReadAlternateDataStream(string filePath, string streamName);

    /// <summary>
    /// Asynchronously reads a content stored inside alternate data stream of specified.
    /// </summary>
    /// <param name="filePath">A path of file.</param>
    /// <param name="streamName">A name of alternate data stream.</param>
    /// <returns>A content stored inside alternate data stream of specified or null if failed to read.</returns>
    Task<string?> ReadAlternateDataStreamAsync(string filePath, string streamName);
}
