/*
 * Declares file-system queries: reading a file's named alternate data stream as text,
 * synchronously or asynchronously, and its creation, last-access and last-write times.
 */
using System;
using System.Threading.Tasks;

namespace Foundation.Common.IO
{
    public interface IFileSystem
    {
        string ReadAlternateDataStream(string filePath, string streamName);

        Task<string> ReadAlternateDataStreamAsync(string filePath, string streamName);

        DateTimeOffset GetFileCreationTime(string filePath);

        DateTimeOffset GetFileLastAccessTime(string filePath);

        DateTimeOffset GetFileLastWriteTime(string filePath);
    }
}
