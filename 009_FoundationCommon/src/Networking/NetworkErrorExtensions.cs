/*
 * Turns any non-success Win32 result into a NetworkInformationException carrying its code, and
 * returns success unchanged so calls can chain.
 */
using Foundation.Common.Interop;
using System.Net.NetworkInformation;

namespace Foundation.Common.Networking;

internal static class NetworkErrorExtensions
{
    public static Win32Error ThrowIfError(this Win32Error result)
    {
        if (result != Win32Error.ERROR_SUCCESS)
        {
            throw new NetworkInformationException(result.Value);
        }

        return result;
    }
}
