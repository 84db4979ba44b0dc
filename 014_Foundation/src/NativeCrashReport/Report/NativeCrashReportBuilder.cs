using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Vpn.ServiceDiscovery.NativeCrashReport;
using Foundation.Sdk;
using NLog;

namespace Foundation.NativeCrashReport.Report
{
    /// <summary>
    /// Encapsulates the logic for building native crash report data from Windows Minidump file.
    /// </summary>
    internal class NativeCrashReportBuilder : INativeCrashReportBuilder
    {
        #region Members

        /// <summary>
        /// Logger instance
        /// </summary>
        private static readonly ILogger s_logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Path catalog
        /// </summary>
        private readonly NativeCrashReportPathCatalog m_pathCatalog;

        /// <summary>
        /// Application path catalog
        /// </summary>
        private readonly IPathCatalog m_environmentService;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NativeCrashReportBuilder"/> class
        /// </summary>
        public NativeCrashReportBuilder([NotNull] NativeCrashReportPathCatalog crashReportPathCatalog, [NotNull] IPathCatalog pathCatalog)
        {
            m_pathCatalog = Check.NotNull(crashReportPathCatalog, nameof(crashReportPathCatalog));
            m_environmentService = Check.NotNull(pathCatalog, nameof(pathCatalog));
        }
        
        #endregion

        #region Operations
        
        /// <see cref="INativeCrashReportBuilder"/>
        public async Task<ReportData> BuildReportAsync(
            string moduleName, string dumpFileName, NativeCrashReportModuleSettings settings)
        {
            Check.NotEmpty(moduleName, nameof(moduleName));
            Check.NotEmpty(dumpFileName, nameof(dumpFileName));
            Check.NotNull(settings, nameof(settings));

            // The dump name is resolved relative to the queue folder, not the working directory.
            FileInfo dumpFileInfo = new FileInfo(Path.Combine(m_pathCatalog.QueuePath, dumpFileName));

            try
            {
                using WindowsMinidump dump = WindowsMinidump.Open(dumpFileInfo.FullName);

                var reportData = dump.ToReportData(moduleName);
                var sourceFiles = new List<FileInfo>(){dumpFileInfo};
                if (settings.IncludeLogs)
                {
                    // Both enumerations are lazy, so directory lookups run only while the archive
                    // is being written. A missing directory then throws from inside
                    // WriteArchiveAsync.
                    sourceFiles.AddRange(GetLogsFileInfoAsync());
                }

                string archivePath = GetArchiveFilePath(reportData.Name);

                await WriteArchiveAsync(archivePath, sourceFiles).ConfigureAwait(false);
            
                // Returns a copy of the record with only ReportFile replaced. The dump reader is
                // disposed after this point, once the archive is complete.
                return reportData with { ReportFile = new FileInfo(archivePath) };
            }
            catch (Exception e)
            {
                // Wraps every failure, including archive I/O and unreadable dumps, into a single
                // exception type, keeping the original as the inner exception.
                throw new NativeCrashReportException(
                    $"Failed to create crash report for module '{moduleName}' and dump file '{dumpFileName}'.", e);
            }
            finally
            {
                // Runs whether the build succeeded or threw, so a dump is never processed twice.
                // The dump is already inside the archive on success, and on failure it is dropped
                // along with the error.
                dumpFileInfo.SafeDeleteFile();
            }
        }
        
        /// <see cref="INativeCrashReportBuilder"/>
        private string GetArchiveFilePath([NotNull] string reportName)
        {
            Check.NotNull(reportName, nameof(reportName));

            // The archive is written next to the dump in the queue folder. A report name that
            // repeats an earlier one produces the same path.
            return Path.Combine(m_pathCatalog.QueuePath, reportName + NativeCrashReportConstants.ArchiveFileNamePattern);
        }

        
        /// <see cref="INativeCrashReportBuilder"/>
        private IEnumerable<FileInfo> GetLogsFileInfoAsync()
        {
            return GetFilesByPattern(NativeCrashReportConstants.TextFileSearchPattern)
                .Concat(GetFilesByPattern(NativeCrashReportConstants.LogFileSearchPattern));
        }

        /// <see cref="INativeCrashReportBuilder"/>
        private IEnumerable<FileInfo> GetFilesByPattern(string pattern)
        {
            return Directory
                .EnumerateFiles(
                    Path.Combine(m_environmentService.ApplicationCommonDataPath, NativeCrashReportConstants.LogsDirectoryName),
                    pattern)
                .Select(static s => new FileInfo(Path.GetFullPath(s)));
        }

        /// <summary>
        /// Writes the specified files into zip archive.
        /// </summary>
        /// <param name="zipFilePath">The absolute path to the zip file.</param>
        /// <param name="fileItems">Collection of file items to be added to the archive.</param>
        /// <returns>Task for async operation.</returns>
        private static async Task WriteArchiveAsync(string zipFilePath, IEnumerable<FileInfo> fileItems)
        {
            using FileStream zipStream = zipFilePath.CreateFileForAsyncWrite();
            // Create archive for write; update mode lets a failed entry be deleted again.
            using ZipArchive zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Update);

            foreach (var fileInfo in fileItems)
            {
                // Entries are written one at a time. A file that fails is logged and skipped, so
                // the archive can hold fewer files than requested.
                await WriteArchiveItem(zipArchive, fileInfo).ConfigureAwait(false);
            }

            // Flush to disk
            await zipStream.FlushAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Writes specified file into archive.
        /// </summary>
        /// <param name="zipArchive">Archive instance to write file to.</param>
        /// <param name="fileInfo">File item to write.</param>
        /// <returns>Task for async operation.</returns>
        private static async Task WriteArchiveItem(ZipArchive zipArchive, FileInfo fileInfo)
        {
            ZipArchiveEntry? entry = null;
            try
            {
                using FileStream stream = fileInfo.OpenAsyncRead();

                // Entries are keyed by file name only, so same-named files from different log
                // folders end up as duplicate entry names.
                entry = zipArchive.CreateEntry(fileInfo.Name, CompressionLevel.Optimal);
                using var entryStream = entry.Open();
                await stream.CopyToAsync(entryStream).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                s_logger.Warn(ex, "Failed to write archive entry for file '{0}'", fileInfo.Name);
                // Removes the partly written entry so a failed file does not leave a truncated
                // member in the archive. Deleting an entry is allowed only while the archive is in
                // Update mode. If the source file cannot be opened, entry is still null and nothing
                // is removed.
                entry?.Delete();
            }
        }
        #endregion
    }
}
