/*
 * Wraps the static lookups and launches of System.Diagnostics.Process behind an instance
 * interface, returning ProcessInstance wrappers instead of raw Process objects. Each lookup takes
 * a machine name that defaults to ".", the local machine. The Start overloads pass a null result
 * from Process.Start straight through as null.
 */
using System.Diagnostics;
using System.Linq;
using System.Security;

namespace Foundation.Common.Process; 

public sealed class ProcessManager : IProcessManager
{
    public IProcess GetCurrentProcess()
    {
        return new ProcessInstance(System.Diagnostics.Process.GetCurrentProcess());
    }

    public IProcess GetProcessById(int processId, string machineName = ".")
    {
        // Process.GetProcessById throws an ArgumentException when no process with that id is
        // running.
        return new ProcessInstance(System.Diagnostics.Process.GetProcessById(processId, machineName));
    }

    public IProcess[] GetProcesses(string machineName = ".")
    {
        // Each Process found gets its own wrapper, and ToArray enumerates the sequence once so
        // callers get a fixed snapshot.
        var processes = System.Diagnostics.Process.GetProcesses(machineName).Select(p=>new ProcessInstance(p)).ToArray();
        return processes;
    }

    public IProcess[] GetProcessesByName(string processName, string machineName = ".")
    {
        var processes = System.Diagnostics.Process.GetProcessesByName(processName, machineName).Select(p => new ProcessInstance(p)).ToArray();
        return processes;
    }

    public IProcess? Start(string fileName, string arguments, string userName, SecureString password, string domain)
    {
        var process = System.Diagnostics.Process.Start(fileName, arguments, userName, password, domain);
        // Process.Start can return null when no new process resource is started, so callers must
        // check for null.
        return process is null ? null : new ProcessInstance(process);
    }

    public IProcess? Start(string fileName, string arguments = "")
    {
        var process = System.Diagnostics.Process.Start(fileName, arguments);
        return process is null ? null : new ProcessInstance(process);
    }

    public IProcess? Start(ProcessStartInfo startInfo)
    {
        var process = System.Diagnostics.Process.Start(startInfo);
        return process is null ? null : new ProcessInstance(process);
    }
}
