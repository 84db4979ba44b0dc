/*
 * Deletes files, logging failures as warnings instead of throwing, and opens FileStreams for
 * asynchronous sequential writing or reading with a 4096-byte buffer. SafeDeleteOrRenameFile tries
 * to rename the file to a new extension when deletion fails, so the original path is cleared if
 * either step succeeds.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using NLog;

namespace Foundation.Extensions;

public static class FileExtensions
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    public const int BufferSize = 4096;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SafeDeleteFile(string filePath)
    {
        // Null, empty or nonexistent paths return without logging anything.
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
            // Any failure is logged as a warning and not rethrown.
            Logger.Warn(e, $@"Potential file access error occurred while deleting file: {filePath}");
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SafeDeleteOrRenameFile(string filePath, string newExt)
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
            Logger.Warn(e, $@"Potential file access error occurred while deleting file in safe delete: {filePath}");

            // try rename file
            try
            {
                // Path.ChangeExtension replaces the last extension, so a.log with newExt "bak"
                // becomes a.bak; if that name already exists, Move fails and is only logged.
                var newFilePath = Path.ChangeExtension(filePath, newExt);
                File.Move(filePath, newFilePath);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, $@"Potential file access error occurred while renaming file in safe delete: {filePath}");
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static FileStream CreateFileForAsyncWrite(string filePath)
    {
        // FileMode.Create truncates an existing file, and FileShare.Write lets other writers open
        // it at the same time.
        return new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Write, BufferSize, FileOptions.Asynchronous | FileOptions.SequentialScan);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static FileStream OpenFileForAsyncRead(string path)
    {
        return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, BufferSize, FileOptions.Asynchronous | FileOptions.SequentialScan);
    }
}
