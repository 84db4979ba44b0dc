/*
 * Immutable event data that holds the address and the reason text of a failed connection, both set
 * once in the constructor.
 */
using System;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN;

public class ConnectionFailedEventArgs : EventArgs
{
    private readonly string _address;
    private readonly string _reason;
    public string Address
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _address;
        }
    }

    public string Reason
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _reason;
        }
    }

    /// <summary>
    /// Neither argument is checked, so null values reach Address and Reason unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ConnectionFailedEventArgs(string address, string reason)
    {
        _address = address;
        _reason = reason;
    }
}
