/*
 * Wraps a System.Diagnostics.Process behind IProcess, forwarding events, properties and methods to
 * the wrapped process unchanged. MainModule is the one member that is adapted: it is wrapped in a
 * ProcessModuleInstance the first time it is read and then reused. Dispose releases the process
 * and, only if that wrapper was ever created, the wrapper too. The constructor is internal, so
 * instances come from code inside the same assembly.
 */
using Foundation.Annotations;
using Microsoft.Win32.SafeHandles;
using System;

namespace Foundation.Common.Process
{
    public sealed class ProcessInstance : IProcess, IDisposable
    {
        private readonly System.Diagnostics.Process _process;
        /// <summary>
        /// Deferred so the main module is only queried when a caller asks for it.
        /// </summary>
        private readonly Lazy<IProcessModule> _mainModule;

        internal ProcessInstance(System.Diagnostics.Process process)
        {
            Check.NotNull(process, nameof(process));
            _process = process;
            // The factory runs at the first read of Value, not here. Under the default Lazy mode,
            // an exception it throws is cached and rethrown on later reads.
            _mainModule = new Lazy<IProcessModule>(() => new ProcessModuleInstance(_process.MainModule));
        }

        /// <summary>
        /// Handlers are attached directly to the wrapped Process, so removal needs the same
        /// delegate instance that was added.
        /// </summary>
        public event System.Diagnostics.DataReceivedEventHandler OutputDataReceived
        {
            add => _process.OutputDataReceived += value;
            remove => _process.OutputDataReceived -= value;
        }

        public event System.Diagnostics.DataReceivedEventHandler ErrorDataReceived
        {
            add => _process.ErrorDataReceived += value;
            remove => _process.ErrorDataReceived -= value;
        }
        /// <summary>
        /// Forwarded like the two events above; the framework only raises Exited when
        /// EnableRaisingEvents is true.
        /// </summary>
        public event EventHandler Exited
        {
            add => _process.Exited += value;
            remove => _process.Exited -= value;
        }

        public int BasePriority => _process.BasePriority;

        public int ExitCode => _process.ExitCode;

        public bool HasExited => _process.HasExited;

        public DateTime ExitTime => _process.ExitTime;

        public nint Handle => _process.Handle;

        public SafeProcessHandle SafeHandle => _process.SafeHandle;

        public int HandleCount => _process.HandleCount;

        public int Id => _process.Id;

        public string MachineName => _process.MachineName;

        public nint MainWindowHandle => _process.MainWindowHandle;

        public string MainWindowTitle => _process.MainWindowTitle;

        /// <summary>
        /// Returns the same wrapper on every read after the first, so callers share one instance.
        /// </summary>
        public IProcessModule MainModule => _mainModule.Value;

        public nint MaxWorkingSet => _process.MaxWorkingSet;

        public nint MinWorkingSet => _process.MinWorkingSet;

        /// <summary>
        /// Unlike MainModule, the module and thread collections are returned as the raw framework
        /// types without wrapping.
        /// </summary>
        public System.Diagnostics.ProcessModuleCollection Modules => _process.Modules;

        public long NonpagedSystemMemorySize64 => _process.NonpagedSystemMemorySize64;

        public long PagedMemorySize64 => _process.PagedMemorySize64;

        public long PagedSystemMemorySize64 => _process.PagedSystemMemorySize64;

        public long PeakPagedMemorySize64 => _process.PeakPagedMemorySize64;

        public long PeakWorkingSet64 => _process.PeakWorkingSet64;

        public long PeakVirtualMemorySize64 => _process.PeakVirtualMemorySize64;

        public bool PriorityBoostEnabled { get => _process.PriorityBoostEnabled; set => _process.PriorityBoostEnabled = value; }

        public System.Diagnostics.ProcessPriorityClass PriorityClass { get => _process.PriorityClass; set => _process.PriorityClass = value; }

        public long PrivateMemorySize64 => _process.PrivateMemorySize64;

        public TimeSpan PrivilegedProcessorTime => _process.PrivilegedProcessorTime;

        public string ProcessName => _process.ProcessName;

        public nint ProcessorAffinity { get => _process.ProcessorAffinity; set => _process.ProcessorAffinity = value; }

        public bool Responding => _process.Responding;

        public int SessionId => _process.SessionId;

        public System.Diagnostics.ProcessStartInfo StartInfo { get => _process.StartInfo; set => _process.StartInfo = value; }

        public DateTime StartTime => _process.StartTime;

        public System.ComponentModel.ISynchronizeInvoke SynchronizingObject { get => _process.SynchronizingObject; set => _process.SynchronizingObject = value; }

        public System.Diagnostics.ProcessThreadCollection Threads => _process.Threads;

        public TimeSpan TotalProcessorTime => _process.TotalProcessorTime;

        public TimeSpan UserProcessorTime => _process.UserProcessorTime;

        public long VirtualMemorySize64 => _process.VirtualMemorySize64;

        public bool EnableRaisingEvents { get => _process.EnableRaisingEvents; set => _process.EnableRaisingEvents = value; }

        public System.IO.StreamWriter StandardInput => _process.StandardInput;

        public System.IO.StreamReader StandardOutput => _process.StandardOutput;

        public System.IO.StreamReader StandardError => _process.StandardError;

        public long WorkingSet64 => _process.WorkingSet64;

        public void BeginErrorReadLine() => _process.BeginErrorReadLine();

        public void BeginOutputReadLine() => _process.BeginOutputReadLine();

        public void CancelErrorRead() => _process.CancelErrorRead();

        public void CancelOutputRead() => _process.CancelOutputRead();

        public void Close() => _process.Close();

        public bool CloseMainWindow() => _process.CloseMainWindow();

        /// <summary>
        /// Disposes the process first, then the module wrapper.
        /// </summary>
        public void Dispose()
        {
            _process.Dispose();
            // Checking IsValueCreated avoids reading Value here, which would run the factory and
            // query MainModule on a process that was just disposed.
            if (_mainModule.IsValueCreated)
                _mainModule.Value.Dispose();
        }

        public void Kill() => _process.Kill();

        public void Refresh() => _process.Refresh();

        public bool Start() => _process.Start();

        /// <summary>
        /// The default of -1 is passed through and waits with no time limit.
        /// </summary>
        public bool WaitForExit(int milliseconds = -1) => _process.WaitForExit(milliseconds);

        /// <summary>
        /// Defaults to int.MaxValue, which gives an effectively unbounded wait for the input-idle
        /// state.
        /// </summary>
        public bool WaitForInputIdle(int milliseconds = int.MaxValue) => _process.WaitForInputIdle(milliseconds);
    }
}
