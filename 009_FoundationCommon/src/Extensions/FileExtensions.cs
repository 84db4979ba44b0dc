/*
 * Deletes files without letting exceptions escape, logging failures as warnings, and opens or
 * creates FileStreams for asynchronous, sequential access. The openers come in versions for path
 * strings, FileInfo and IFileInfo. The copy and hash helpers build on them: the source is opened
 * for shared reading, the destination is created or truncated, and every stream is disposed when
 * the awaited work ends.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Abstractions;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using NLog;

namespace Foundation.Common.Extensions;

[SuppressMessage("Maintainability", "AV1008:Class should not be static")]
public static class FileExtensions
{
    /// <summary>
    /// Buffer size passed to every FileStream constructor in this class.
    /// </summary>
    public const int BufferSize = 4096;
    
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    
    public static void SafeDeleteFile(string filePath)
    {
        // A null, empty or missing path returns silently, without logging.
        if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            return;
        
        try
        {
            File.Delete(filePath);
        }
        catch (Exception exc)
        {
            // Failure is only logged, so the caller cannot tell that the file is still there.
            Logger.Warn(exc, "Can not delete file '{FilePath}'!", filePath);
        }
    }
    
    public static void SafeDeleteFile(this FileInfo? file)
    {
        // The pattern rejects both null and a FileInfo whose Exists is false; Exists reflects the
        // state when the FileInfo was last refreshed.
        if (file is not { Exists: true })
            return;
        
        try
        {
            file.Delete();
        }
        catch (Exception exc)
        {
            Logger.Warn(exc, "Can not delete file '{FilePath}'!", file);
        }
    }
    
    public static void SafeDeleteOrRenameFile(string filePath, string newExt)
    {
        if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            return;
        
        try
        {
            File.Delete(filePath);
        }
        catch (Exception exc)
        {
            Logger.Warn(exc, "Can not delete file '{FilePath}' try to rename!", filePath);
            
            try
            {
                // ChangeExtension replaces the last extension: "log.txt" with "bak" becomes
                // "log.bak". File.Move throws if that name already exists, which the inner catch
                // logs.
                var newFileName = Path.ChangeExtension(filePath, newExt);
                File.Move(filePath, newFileName);
            }
            catch (Exception e)
            {
                Logger.Warn(e,"Can not delete or rename file '{FilePath}'!", filePath);
            }
        }
    }
    
    public static FileStream CreateFileForAsyncWrite(this string filePath)
    {
        Check.NotEmpty(filePath);
        
        // FileMode.Create truncates an existing file, and FileShare.Read lets other readers open
        // it while it is being written.
        return new FileStream(
            filePath,
            FileMode.Create,
            FileAccess.ReadWrite,
            FileShare.Read,
            bufferSize: BufferSize,
            FileOptions.Asynchronous | FileOptions.SequentialScan);
    }
    
    public static FileStream OpenFileForAsyncRead(string filePath)
    {
        Check.NotEmpty(filePath);
        
        // FileMode.Open requires the file to exist, and the constructor throws if it does not.
        return new FileStream(
            filePath,
            FileMode.Open,
            FileAccess.Read,
            FileShare.Read,
            bufferSize: BufferSize,
            FileOptions.Asynchronous | FileOptions.SequentialScan);
    }
    
    public static FileStream OpenAsyncRead(this FileInfo fileInfo)
    {
        Check.NotNull(fileInfo);
        
        return new FileStream(
            fileInfo.FullName,
            FileMode.Open,
            FileAccess.Read,
            FileShare.Read,
            bufferSize: BufferSize,
            FileOptions.Asynchronous | FileOptions.SequentialScan);
    }
    
    public static FileStream CreateAsyncWrite(this FileInfo fileInfo)
    {
        Check.NotNull(fileInfo);
        
        return new FileStream(
            fileInfo.FullName,
            FileMode.Create,
            FileAccess.ReadWrite,
            FileShare.Read,
            bufferSize: BufferSize,
            FileOptions.Asynchronous | FileOptions.SequentialScan);
    }
    
    #region Asynchronous methods
    
    public static async Task CopyToAsync(this FileInfo source, string destination)
    {
        // The using declarations dispose both streams in reverse order after the await completes,
        // which flushes the destination.
        using var sourceStream = source.OpenAsyncRead();
        using var destinationStream = CreateFileForAsyncWrite(destination);
        
        await sourceStream.CopyToAsync(destinationStream)
            .ConfigureAwait(false);
    }

    public static async Task CopyToAsync(this IFileInfo source, string destination)
    {
        // The source is read from the real disk through its FullName, not through the
        // abstraction's file system.
        using var sourceStream = source.OpenAsyncRead();
        using var destinationStream = CreateFileForAsyncWrite(destination);
        
        await sourceStream.CopyToAsync(destinationStream)
            .ConfigureAwait(false);
    }
    
    public static Stream OpenAsyncRead(this IFileInfo fileInfo)
    {
        Check.NotNull(fileInfo);
        
        // This builds a FileStream on FullName, bypassing the IFileInfo's file system, so mocked
        // file systems are not used here.
        return new FileStream(
            fileInfo.FullName,
            FileMode.Open,
            FileAccess.Read,
            FileShare.Read,
            bufferSize: BufferSize,
            FileOptions.Asynchronous | FileOptions.SequentialScan);
    }
    
    public static FileStream CreateAsyncWrite(this IFileInfo fileInfo)
    {
        Check.NotNull(fileInfo);
        
        return new FileStream(
            fileInfo.FullName,
            FileMode.Create,
            FileAccess.ReadWrite,
            FileShare.Read,
            bufferSize: BufferSize,
            FileOptions.Asynchronous | FileOptions.SequentialScan);
    }
    
    public static async Task<string> ComputeHashStringAsync<TAlgorithm>(this IFileInfo fileInfo, CancellationToken token = default)
        where TAlgorithm : HashAlgorithm
    {
        Check.NotNull(fileInfo);
        
        // A token that is already cancelled stops the call before any stream is opened.
        token.ThrowIfCancellationRequested();
        
        using var stream = fileInfo.OpenAsyncRead();
        return await stream.ComputeHashStringAsync<TAlgorithm>(token).ConfigureAwait(false);
    }
    
    #endregion
}
