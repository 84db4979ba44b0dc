using System;
using System.Threading.Tasks;

namespace Foundation.Common.IO;

/// <summary>
/// Provides a file metadata.
/// </summary>
public interface IFileMetadataProvider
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
    /// Returns the file zone identifier metadata.
    /// </summary>
    /// <param name="filePath">File path.</param>
    FileZoneIdentifierMetadata GetFileZoneIdentifierMetadata(string filePath);

    /// <summary>
    /// Asynchronously returns the file zone identifier metadata.
    /// </summary>
    /// <param name="filePath">File path.</param>
    Task<FileZoneIdentifierMetadata> GetFileZoneIdentifierMetadataAsync(string filePath);
}
