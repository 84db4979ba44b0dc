/*
 * P/Invoke declaration of user32's LockWorkStation; SetLastError lets callers read the Win32 error
 * after a false return.
 */
namespace Foundation.Common.Interop;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

internal static class NativeMethods
{
    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool LockWorkStation();
}
