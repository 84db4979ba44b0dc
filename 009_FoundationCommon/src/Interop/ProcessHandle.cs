using Foundation.Annotations;
using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Foundation.Common.Interop
{
    /// <summary>
    /// Wrapper class for a process handle.
    /// </summary>
    public sealed class ProcessHandle : WaitHandle, ICloneable<ProcessHandle>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessHandle"/> class.
        /// </summary>
        private ProcessHandle()
        {
        }

        /// <summary>
        /// Returns pseudo-handle of the current process.
        /// </summary>
        [NotNull]
        public static ProcessHandle FromCurrent() => FromHandle( UnsafeNativeMethods.GetCurrentProcess() );

        /// <summary>
        /// Returns a handle of the specified process.
        /// </summary>
        /// <param name="process">A <see cref="Process"/> instance to get a handle of.</param>
        [NotNull]
        public static ProcessHandle FromProcess( [NotNull] System.Diagnostics.Process process )
        {
            // Process.Handle opens the process if needed and throws when access is denied or the
            // process has exited.
            Check.NotNull( process, nameof( process ) );
            return FromHandle( process.Handle );
        }

        /// <summary>
        /// Returns a <see cref="ProcessHandle"/> class wrapping the supplied handle.
        /// </summary>
        /// <param name="processHandle">The unmanaged process handle.</param>
        /// <exception cref="InvalidOperationException">Allocation failed.</exception>
        [NotNull]
        public static ProcessHandle FromHandle( IntPtr processHandle )
        {
            // Wrapping the handle before duplicating it guarantees it is cleaned up even an error occurs.
            using ( var sh = new SafeWaitHandle( processHandle, false ) )
            {
                // The caller's handle is never owned: it is wrapped with ownsHandle false,
                // duplicated, and this wrapper owns only the duplicate.
                var ph = new ProcessHandle();
                try
                {
                    ph.AssignHandle( sh );
                }
                catch
                {
                    // Disposing on failure ensures a half-built wrapper never escapes.
                    ph.Dispose();
                    throw;
                }

                // ReSharper disable once AssignNullToNotNullAttribute
                return ph;
            }
        }

        /// <summary>
        /// Terminates the process.
        /// </summary>
        /// <param name="exitCode">Exit code to assign.</param>
        public void Terminate( int exitCode )
        {
            // The cast keeps the bits, so a negative exit code such as -1 becomes 0xFFFFFFFF.
            if ( !UnsafeNativeMethods.TerminateProcess( SafeWaitHandle, (uint)exitCode ) )
                Marshal.ThrowExceptionForHR( Marshal.GetHRForLastWin32Error() );
        }

        /// <summary>
        /// Queries the exit code of the process if it terminates.
        /// </summary>
        public int QueryExitCode()
        {
            // A process still running reports STILL_ACTIVE (259) rather than failing, so 259 can
            // mean "not exited".
            if ( !UnsafeNativeMethods.GetExitCodeProcess( SafeWaitHandle, out var exitCode ) )
                Marshal.ThrowExceptionForHR( Marshal.GetHRForLastWin32Error() );

            // The unchecked cast maps large codes such as 0xC0000005 to negative ints.
            return (int)exitCode;
        }

        /// <summary>
        /// Queries unique process identifier.
        /// </summary>
        public int QueryId()
        {
            // Returns 0 on failure instead of throwing.
            return (int)UnsafeNativeMethods.GetProcessId( SafeWaitHandle );
        }

        /// <summary>
        /// Queries the full path to the executable image of the process without blocking.
        /// </summary>
        /// <param name="fullImageName">Full path to process image.</param>
        /// <returns>Whether call succeeded.</returns>
        /// <remarks>This may return <see langword="false"/> for processes not having sufficient rights to query information.</remarks>
        public bool TryQueryFullImageName( out string fullImageName )
        {
            // Starts at 260, the classic MAX_PATH; on return capacity holds either the written
            // length or, on failure, the size the system needs.
            var capacity = 260u;
            var sb = new StringBuilder( 260 );

            var Result = UnsafeNativeMethods.QueryFullProcessImageName( SafeWaitHandle, 0, sb, ref capacity );

            if ( !Result && new Win32Error( Marshal.GetLastWin32Error() ) == Win32Error.ERROR_INSUFFICIENT_BUFFER )
            {
                // The buffer is grown once to the reported size and the call is retried only for
                // ERROR_INSUFFICIENT_BUFFER; any other error fails immediately.
                sb.Capacity = (int)capacity;
                Result = UnsafeNativeMethods.QueryFullProcessImageName( SafeWaitHandle, 0, sb, ref capacity );
            }

            // On failure the output is "System", not null, so callers must check the return value
            // instead of the string.
            fullImageName = Result ? sb.ToString() : "System";
            return Result;
        }

        /// <summary>
        /// Queries the full path to the executable image of the process.
        /// </summary>
        public string QueryFullImageName()
        {
            // The last Win32 error is read after TryQueryFullImageName returns, so it still
            // reflects the failed query call.
            if ( !TryQueryFullImageName( out var fullImageName ) )
                Marshal.ThrowExceptionForHR( Marshal.GetHRForLastWin32Error() );

            return fullImageName;
        }

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A new instance of <see cref="ProcessHandle"/>.</returns>
        [NotNull]
        public ProcessHandle Clone()
        {
            // Gets its own duplicated handle, so disposing either copy leaves the other usable.
            var ph = new ProcessHandle();
            try
            {
                ph.AssignHandle( SafeWaitHandle );
                return ph;
            }
            catch
            {
                ph.Dispose();
                throw;
            }
        }

        internal void AssignHandle( SafeHandle handle )
        {
            // The current-process pseudo-handle serves as both source and target process, making
            // this a duplicate within this process.
            var hpc = new HandleRef( this, UnsafeNativeMethods.GetCurrentProcess() );
            if ( !UnsafeNativeMethods.DuplicateHandle( hpc, handle, hpc, out var sh, 0, false,
                                                       UnsafeNativeMethods.DUPLICATE_SAME_ACCESS ) )
                Marshal.ThrowExceptionForHR( Marshal.GetHRForLastWin32Error() );

            // Replacing SafeWaitHandle gives this instance ownership of the duplicate with the
            // same access rights as the source.
            SafeWaitHandle = sh;
        }
    }
}
