/*
 * Abstraction over process lookup and launch that returns IProcess wrappers. machineName defaults
 * to ".", the local machine, and Start accepts a file with arguments, credentials, or a
 * ProcessStartInfo.
 */
namespace Foundation.Common.Process;

using System.Diagnostics;
using System.Security;

public interface IProcessManager
{
    IProcess GetProcessById(int processId, string machineName = ".");

    IProcess[] GetProcessesByName(string processName, string machineName = ".");

    IProcess[] GetProcesses(string machineName = ".");

    IProcess GetCurrentProcess();

    IProcess Start(string fileName, string arguments, string userName, SecureString password, string domain);

    IProcess Start(string fileName, string arguments = "");

    IProcess Start(ProcessStartInfo startInfo);
}
