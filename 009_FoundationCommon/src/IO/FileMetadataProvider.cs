/*
 * Exposes file timestamps and parsed zone-identifier metadata by passing every file access to an
 * injected IFileInfoProvider, so the actual file-system reads can be swapped out. The timestamp
 * methods forward straight through after a null check. The zone methods read the alternate data
 * stream named by DataStreams.ZoneIdentifier as text and turn it into a
 * FileZoneIdentifierMetadata, in a blocking and an awaitable form.
 */
using System;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.IO;

public sealed class FileMetadataProvider : IFileMetadataProvider
{
    private readonly IFileInfoProvider _fileInfoProvider;

    public FileMetadataProvider(IFileInfoProvider fileInfoProvider)
    {
        // The provider is checked once here, so the methods below use it without further checks.
        Check.NotNull(fileInfoProvider, nameof(fileInfoProvider));

        _fileInfoProvider = fileInfoProvider;
    }
    #region IFileMetadataProvider

    /// <inheritdoc />
    public DateTimeOffset GetFileCreationTime(string filePath)
    {
        Check.NotNull(filePath, nameof(filePath));
        return _fileInfoProvider.GetFileCreationTime(filePath);
    }

    /// <inheritdoc />
    public DateTimeOffset GetFileLastAccessTime(string filePath)
    {
        Check.NotNull(filePath, nameof(filePath));
        return _fileInfoProvider.GetFileLastAccessTime(filePath);
    }

    /// <inheritdoc />
    public DateTimeOffset GetFileLastWriteTime(string filePath)
    {
        Check.NotNull(filePath, nameof(filePath));
        return _fileInfoProvider.GetFileLastWriteTime(filePath);
    }

    /// <inheritdoc />
    public FileZoneIdentifierMetadata GetFileZoneIdentifierMetadata(string filePath)
    {
        Check.NotNull(filePath, nameof(filePath));

        string metadataText = _fileInfoProvider.ReadAlternateDataStream(filePath, DataStreams.ZoneIdentifier);

        // A null or empty stream text yields FileZoneIdentifierMetadata.Empty instead of being
        // handed to ExtractFrom; the async variant below does the same.
        if (string.IsNullOrEmpty(metadataText))
        {
            return FileZoneIdentifierMetadata.Empty;
        }

        return FileZoneIdentifierMetadata.ExtractFrom(metadataText);
    }

    /// <inheritdoc />
    public async Task<FileZoneIdentifierMetadata> GetFileZoneIdentifierMetadataAsync(string filePath)
    {
        Check.NotNull(filePath, nameof(filePath));

        // ConfigureAwait(false) lets the continuation run without returning to the caller's
        // context.
        string metadataText = await _fileInfoProvider
            .ReadAlternateDataStreamAsync(filePath, DataStreams.ZoneIdentifier)
            .ConfigureAwait(false);

        if (string.IsNullOrEmpty(metadataText))
        {
            return FileZoneIdentifierMetadata.Empty;
        }

        return FileZoneIdentifierMetadata.ExtractFrom(metadataText);
    }
    #endregion
}
