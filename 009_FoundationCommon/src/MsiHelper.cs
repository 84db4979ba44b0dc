/*
 * Helpers for Windows Installer work: checking whether the global MSI execution mutex can be taken
 * within a time limit, rearranging a GUID's hex digits by reversing fixed-size groups, and reading
 * a product's version string through MsiGetProductInfo. The version lookup passes its buffer size
 * in and out of the native call and retries once with a larger buffer when told the first was too
 * small.
 */
using System;
using System.Linq;
using System.Threading;

namespace Foundation.Common;

using System.Runtime.InteropServices;
using System.Text;
using Interop;

public static class MsiHelper
{
    /// <summary>
    /// Group lengths add up to 32, the digit count of a GUID formatted with "N", so the whole
    /// string is consumed.
    /// </summary>
    private static readonly int[] DashPositions = new[] { 8, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2 };

    public static bool GetInstallerServiceFree(TimeSpan maxWaitTime)
    {
        const string name = "Global\\_MSIExecute";
        // If no process has created the mutex, nothing holds it and the service counts as free.
        if (!Mutex.TryOpenExisting(name, System.Security.AccessControl.MutexRights.Synchronize, out Mutex msiMutex)) return true;
        try
        {
            using (msiMutex)
            {
                // The mutex is taken only to prove it is available and is released at once; false
                // means it stayed held for the whole wait.
                if (msiMutex.WaitOne(maxWaitTime, false))
                {
                    msiMutex.ReleaseMutex();
                    return true;
                }
                return false;
            }
        }
        catch (ObjectDisposedException) { return true; }
    }

    public static Guid RevertGuid(Guid guid)
    {
        // Each group is reversed in place; for example, a first group "12345678" becomes
        // "87654321", then the next four digits are reversed, and so on.
        var text = guid.ToString("N");
        var position = 0;
        var sb = new StringBuilder(32);
        foreach (var dashPos in DashPositions)
        {
            sb.Append(text.Substring(position, dashPos).Reverse().ToArray());
            position += dashPos;
        }
        return new Guid(sb.ToString());
    }

    public static Version GetVersion(string product)
    {
        return new Version(GetProductInfoInternal(product, "VersionString"));
    }

    private static string GetProductInfoInternal(string code, string type)
    {
        var max = 255;
        var sb = new StringBuilder(max);
        var result = UnsafeNativeMethods.MsiGetProductInfo(code, type, sb, ref max);
        if (result == 0)
            return sb.ToString();
        // 234 is ERROR_MORE_DATA; max now holds the needed length, and one more is added to leave
        // room for the terminating null.
        if (result == 234)
        {
            sb = new StringBuilder(++max);
            result = UnsafeNativeMethods.MsiGetProductInfo(code, type, sb, ref max);
            if (result == 0)
                return sb.ToString();
        }
        throw new Win32ErrorException(result);
    }
}
