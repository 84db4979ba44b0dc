/*
 * Carries the address of a failed connection and the reason for the failure, both set once at
 * construction and exposed read-only.
 */
using System;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN
{
    public class ConnectionFailedEventArgs : EventArgs
    {
        private readonly string address;

        private readonly string reason;

        public string Address
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return address; }
        }

        public string Reason
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return reason; }
        }

        /// <summary>
        /// Neither argument is checked, so a null is stored and returned as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnectionFailedEventArgs(string address, string reason)
        {
            this.address = address;
            this.reason = reason;
        }
    }
}
