/*
 * Builds a snapshot of the current process (image name and full path, version strings, uptime and
 * parent process) and attaches it to an exception's info when the exception is previewed.
 * PreviewException checks the cancel flag first. A cancelled preview is only marked as ignored;
 * otherwise the details from CreateProcessDetails are stored and the preview flag is set. The
 * parent process is looked up once and reused by later calls.
 */
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Interop;
using Foundation.Common.Process;
using NLog;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace Foundation.Common.Diagnostics;

/// <summary>
/// 进程详细信息的辅助方法.
/// </summary>
public static class DetailsExtensions
{
    /// <summary>
    /// Lazy runs the parent lookup once, so later calls reuse the cached result, including a null
    /// one.
    /// </summary>
    private static readonly Lazy<ProcessEntry?> _parent
        = new(valueFactory: AsLazyStartup);

    /// <summary>
    /// 创建一个描述当前进程信息的集合.
    /// </summary>
    /// <returns>进程信息详细列表.</returns>
    public static IProcessDetails CreateProcessDetails()
    {
        var details = DataContract.Create<IProcessDetails>()!;

        // A Win32Exception from any query abandons the rest of the block, so fields not yet set
        // stay unset on the returned details.
        try
        {
            using var hProcess = ProcessHandle.FromCurrent();

            if (ProcessInformation.TryQueryProcessFullImageName(hProcess, out var imagePath))
            {
                details.ProcessName = Path.GetFileName(imagePath);
                details.ProcessPath = Path.GetFullPath(imagePath);

                var fvi = FileVersionInfo.GetVersionInfo(imagePath);
                details.ProductVersion = fvi.ProductVersion;
                details.FileVersion = fvi.FileVersion;
                // This throws if the image is not a managed assembly; in that case the assembly
                // version stays unset.
                try
                {
                    details.AssemblyVersion = AssemblyName.GetAssemblyName(imagePath).Version!.ToString();
                }
                catch (BadImageFormatException)
                { /* 非托管映像，忽略 */ }
            }

            if (ProcessInformation.TryQueryProcessTimes(hProcess, out var times))
            {
                details.UpTime = Chrono.ToUnixTimeMilliseconds(times.UpTime);
            }

            if (_parent.Value is { } parentProcess)
            {
                // Formats the parent as id then file name, e.g. "1234 (host.exe)".
                details.ParentProcess =
                    $"{parentProcess.Id} ({parentProcess.FileName})";
            }
        }
        catch (Win32Exception)
        { /* 查询进程信息失败，忽略 */ }

        return details;
    }

    private static ProcessEntry? AsLazyStartup()
    {
        try
        {
            // Take(2).Skip(1).First() selects the second entry of the enumerated tree. With fewer
            // than two entries, First throws InvalidOperationException and the method returns
            // null.
            return Process.ProcessExtensions.EnumerateCurrentProcessTree()
                .Take(2)
                .Skip(1)
                .First();
        }
        catch (InvalidOperationException)
        { /* 无开始进程，忽略 */ }

        return null;
    }
}

/// <summary>
/// 异常信息的预览处理程序.
/// </summary>
public class ExceptionPreviewer : IExceptionPreviewer
{
    private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

    /// <inheritdoc />
    public void PreviewException(PreviewExceptionEventArgs args)
    {
        Check.NotNull(args, nameof(args));

        var info = args.Info;

        var exceptionName = info.ExceptionObject.GetType().FullName!;

        // Checked before collecting details, so ignored exceptions skip the process queries
        // entirely.
        if (args.Cancel)
        {
            info[Preview.Ignored] = true;
            _log.Trace(CultureInfo.InvariantCulture, "已忽略异常 {0}", exceptionName);
            return;
        }

        // 收集进程信息
        info[Preview.ProcessDetails] =
            DetailsExtensions.CreateProcessDetails();

        // 设置预览状态
        info[Preview.Flag] = true;

        _log.Trace(CultureInfo.InvariantCulture, "已预览异常 {0}", exceptionName);
    }
}
