/*
 * Launchers derive from HydraLauncherBase, whose Launch returns the parameters needed to connect
 * to a started process. The base class supplies static helpers. BuildDefaultArgumentsList takes an
 * event name, such as one from CreateRandomEventName, and adds the debug-break flag and the log
 * settings read from the shared quirk settings under "hydra"/"starter".
 */
namespace Foundation.ExtProc.Hydra;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading.Tasks;

using Annotations;
using Foundation.Common.Debugging;

public interface IHydraLauncher
{
    Task<MelraDorConnectParameters> Launch();
    string GetIsolatedStoragePath();
}

public abstract class HydraLauncherBase : IHydraLauncher
{
    protected static QuirkContainer QuirkContainer
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get => _quirkContainer;
    }

    /// <summary>
    /// Looked up once when the class is initialized, so every launcher reads the same settings
    /// node.
    /// </summary>
    private static readonly QuirkContainer _quirkContainer = Quirks.Instance["hydra"]["starter"];

    protected static bool DisableSwitchToMTA
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get => MelraDor.DisableSwitchToMTA;
    }

    protected static bool DebugBreakOnStart
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get => MelraDor.DebugBreakOnStart;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected static List<string> BuildDefaultArgumentsList(string eventName)
    {
        Check.NotEmpty(eventName);

        List<string> argumentsList = new List<string>();

        argumentsList.Add("--event=" + eventName);

        if (DebugBreakOnStart)
        {
            argumentsList.Add("--debugbreak");
        }

        var logFile = GetLogFile();
        var loggingSeverity = GetLogSeverity();

        // The log arguments are added only as a pair, so a file with no severity adds neither. For
        // example, the result could be --event=AB12, --logfile, "x.log", --logseverity, followed
        // by the severity value.
        if (!string.IsNullOrWhiteSpace(logFile) && !string.IsNullOrWhiteSpace(loggingSeverity))
        {
            argumentsList.Add("--logfile");
            argumentsList.Add(logFile);
            argumentsList.Add("--logseverity");
            argumentsList.Add(loggingSeverity);
        }

        return (argumentsList);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected static string CreateRandomEventName()
    {
        // The clock ticks give an eight-byte buffer, which the random provider then overwrites.
        // With the dashes stripped, that yields 16 hex characters.
        byte[] randomBytes = System.BitConverter.GetBytes(System.DateTime.Now.Ticks);

        try
        {
            using (var provider = new RNGCryptoServiceProvider())
            {
                provider.GetBytes(randomBytes);
            }
        }
        catch
        {
            // If the provider cannot be created or filled, a GUID in "N" format gives 32 uppercase
            // hex characters instead.
            Guid guid = Guid.NewGuid();
            return (guid.ToString("N", CultureInfo.InvariantCulture).ToUpperInvariant());
        }

        return (System.BitConverter.ToString(randomBytes).Replace("-", string.Empty).ToUpperInvariant());
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected static string GetLogFile()
    {
        string logfile = QuirkContainer[nameof(logfile)].Get<string>(nameof(logfile)).Value;

        if (!string.IsNullOrWhiteSpace(logfile))
        {
            // Quoting keeps a path with spaces as one command-line argument. A blank setting maps
            // to an empty string, which the caller treats as absent.
            return "\"" + logfile + "\"";
        }

        return (string.Empty);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected static string GetLogSeverity()
    {
        // Reads from the same "logfile" node as GetLogFile but is not quoted. A null or blank
        // result keeps the logging arguments out.
        return (QuirkContainer["logfile"].Get<string>("logseverity").Value);
    }


    public abstract Task<MelraDorConnectParameters> Launch();
    public abstract string GetIsolatedStoragePath();
}
