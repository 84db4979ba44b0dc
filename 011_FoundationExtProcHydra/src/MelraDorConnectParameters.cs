/*
 * Immutable bundle of what a launcher's Launch hands back: the ready event's name and wait handle,
 * the started Process, the executable and a raw process handle. All of them are set once in the
 * constructor and exposed read-only.
 */
namespace Foundation.ExtProc.Hydra;

using System;
using System.Diagnostics;
using System.Threading;

using Annotations;

public readonly struct MelraDorConnectParameters
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public MelraDorConnectParameters(string readyEventName, EventWaitHandle readyEventWaitHandle, Process process,
        string executable, IntPtr processHandle)
    {
        // Each of the four reference arguments is passed through Check, and the value Check
        // returns is stored. processHandle is taken as is, so IntPtr.Zero is accepted.
        _readyEventName = Check.NotEmpty(readyEventName);
        _readyEventWaitHandle = Check.NotNull(readyEventWaitHandle);
        _process = Check.NotNull(process);
        _executable = Check.NotEmpty(executable);
        _processHandle = processHandle;
    }

    public string ReadyEventName
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get => _readyEventName;
    }

    public EventWaitHandle ReadyEventWaitHandle
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get => _readyEventWaitHandle;
    }

    public Process Process
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get => _process;
    }

    public string Executable
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get => _executable;
    }

    public IntPtr ProcessHandle
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get => _processHandle;
    }

    /// <summary>
    /// A default instance skips the constructor, so its fields are null and its handle zero.
    /// </summary>
    private readonly string _readyEventName;
    private readonly EventWaitHandle _readyEventWaitHandle;
    private readonly Process _process;
    private readonly string _executable;
    private readonly IntPtr _processHandle;
}
