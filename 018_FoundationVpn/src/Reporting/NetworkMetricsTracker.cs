/*
 * Writes the output of the Windows ipconfig and IPv4 route print commands to the trace log as a
 * diagnostic snapshot. TrackMetrics runs ipconfig first and the route table second. Each command
 * goes through ExecuteCommand, which starts a hidden child process and captures its standard
 * output. Start and read failures are caught separately for each command and logged at trace
 * level, so a failed ipconfig does not stop the route dump.
 */
namespace Foundation.Vpn.Reporting;

using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using NLog;

internal class NetworkMetricsTracker : INetworkMetricsTracker
{
    public void TrackMetrics()
    {
        this.TrackIpConfig();
        this.TrackRoutes();
    }

    /// <summary>
    /// Run a shell command and returns its standard output.
    /// </summary>
    /// <param name="fileName">The shell command.</param>
    /// <param name="arguments">The shell command's arguments.</param>
    /// <exception cref="InvalidOperationException">Unable to start process.</exception>
    /// <exception cref="Win32Exception">Unable to start process.</exception>
    /// <exception cref="IOException">The standard output is closed.</exception>
    /// <returns>The shell command's standard output.</returns>
    private static string ExecuteCommand(string fileName, string arguments)
    {
        using var process = Process.Start(new ProcessStartInfo
        {
            FileName = fileName,
            Arguments = arguments,
            CreateNoWindow = true,
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WindowStyle = ProcessWindowStyle.Hidden
        });

        // Process.Start can return null when no new process is started; turning that into
        // InvalidOperationException lets the callers' exception filters catch it.
        if (process == null)
        {
            throw new InvalidOperationException("Unable to execute command " + fileName + ".");
        }

        // Standard output is read to the end before WaitForExit so the child can drain its pipe;
        // waiting first could block if the child fills the output buffer.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        return output;
    }

    private void TrackIpConfig()
    {
        try
        {
            string result = ExecuteCommand("ipconfig.exe", string.Empty);
            Logger.Trace(result);
        }
        catch (Exception exception) when (exception is Win32Exception or InvalidOperationException or IOException)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "Error executing ipconfig: {Exception}", exception);
        }
    }

    private void TrackRoutes()
    {
        try
        {
            string result = ExecuteCommand("route.exe", "PRINT -4");
            Logger.Trace(result);
        }
        catch (Exception exception) when (exception is Win32Exception or InvalidOperationException or IOException)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "Error executing route: {Exception}", exception);
        }
    }

    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
}
