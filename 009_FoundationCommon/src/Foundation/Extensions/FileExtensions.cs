/*
 * Deletes files so that failures are logged as warnings instead of thrown, and opens FileStreams
 * set up for asynchronous sequential I/O with one shared buffer size. Both delete helpers do
 * nothing when the path is null, empty or names no existing file. The rename variant runs only
 * when deletion throws. The stream helpers pass their argument to Check before building the
 * stream, and the caller owns and must dispose the returned stream.
 */
using System;
using System.IO;
using Foundation.Annotations;
using NLog;

namespace Foundation.Extensions
{
    public static class FileExtensions
    {
        public const int BufferSize = 4096;
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static void SafeDeleteFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return;
            }
            try
            {
                File.Delete(filePath);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Failed to delete file at {0}", filePath);
            }
        }

        /// <summary>
        /// If a locked "log.txt" cannot be deleted and newExt is ".bak", it is moved to "log.bak";
        /// if that move also throws (for example because "log.bak" exists), the method only logs a
        /// second warning.
        /// </summary>
        public static void SafeDeleteOrRenameFile(string filePath, string newExt)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return;
            }

            try
            {
                File.Delete(filePath);
                // Returning here keeps a successful delete from falling through to the rename
                // attempt.
                return;
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Failed to delete file at {0}", filePath);
            }

            try
            {
                var newFilePath = Path.ChangeExtension(filePath, newExt);
                File.Move(filePath, newFilePath);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Failed to rename file at {0}", filePath);
            }
        }

        public static FileStream CreateFileForAsyncWrite(string filePath)
        {
            Check.NotEmpty(filePath, nameof(filePath));
            // FileMode.Create truncates an existing file, and FileShare.Write lets other handles
            // write to it at the same time but not read it.
            return new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Write, BufferSize, FileOptions.Asynchronous | FileOptions.SequentialScan);
        }

        public static FileStream OpenFileForAsyncRead(string filePath)
        {
            Check.NotEmpty(filePath, nameof(filePath));
            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, BufferSize, FileOptions.Asynchronous | FileOptions.SequentialScan);
        }

        public static FileStream OpenAsyncRead(this FileInfo fileInfo)
        {
            Check.NotNull(fileInfo, nameof(fileInfo));
            return new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, BufferSize, FileOptions.Asynchronous | FileOptions.SequentialScan);
        }

        public static FileStream CreateAsyncWrite(this FileInfo fileInfo)
        {
            Check.NotNull(fileInfo, nameof(fileInfo));
            // Unlike CreateFileForAsyncWrite, this opens with ReadWrite access, so the caller can
            // also read back from the stream.
            return new FileStream(fileInfo.FullName, FileMode.Create, FileAccess.ReadWrite, FileShare.Write, BufferSize, FileOptions.Asynchronous | FileOptions.SequentialScan);
        }
    }
}
