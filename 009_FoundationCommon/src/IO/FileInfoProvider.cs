/*
 * Reads NTFS file timestamps as UTC and the text of a file's named alternate data stream, with a
 * blocking and an awaitable form of the stream read that otherwise follow the same steps.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Foundation.Annotations;
using Trinet.Core.IO.Ntfs;

namespace Foundation.Common.IO;

/// <summary>
/// Provides a simple API for working with NTFS filesystems
/// </summary>
public sealed class FileInfoProvider : IFileInfoProvider
{
    #region IFileInfoProvider

    /// <inheritdoc />
    public DateTimeOffset GetFileCreationTime(string filePath)
    {
        Check.NotNull(filePath, nameof(filePath));
        // The UTC DateTime converts implicitly to a DateTimeOffset with a zero offset; the two
        // other timestamp getters work the same way.
        return File.GetCreationTimeUtc(filePath);
    }

    /// <inheritdoc />
    public DateTimeOffset GetFileLastAccessTime(string filePath)
    {
        Check.NotNull(filePath, nameof(filePath));
        return File.GetLastAccessTimeUtc(filePath);
    }

    /// <inheritdoc />
    public DateTimeOffset GetFileLastWriteTime(string filePath)
    {
        Check.NotNull(filePath, nameof(filePath));
        return File.GetLastWriteTimeUtc(filePath);
    }

    /// <inheritdoc />
    public string ReadAlternateDataStream(string filePath, string streamName)
    {
        Check.NotNull(filePath, nameof(filePath));
        Check.NotNull(streamName, nameof(streamName));

        var fileInfo = new FileInfo(filePath);
        // FileMode.Open asks for a stream that already exists rather than creating one.
        var altDataStream = fileInfo.GetAlternateDataStream(streamName, FileMode.Open);
        // The reader is disposed when the method returns, after the whole stream has been read
        // into one string.
        using var dataStreamReader = altDataStream.OpenText();

        return dataStreamReader.ReadToEnd();
    }

    /// <inheritdoc />
    public async Task<string> ReadAlternateDataStreamAsync(string filePath, string streamName)
    {
        Check.NotNull(filePath, nameof(filePath));
        Check.NotNull(streamName, nameof(streamName));

        var fileInfo = new FileInfo(filePath);
        var altDataStream = fileInfo.GetAlternateDataStream(streamName, FileMode.Open);
        using var dataStreamReader = altDataStream.OpenText();

        return await dataStreamReader.ReadToEndAsync().ConfigureAwait(false);
    }
    #endregion
}
