/*
 * Declares events that report firewall rule changes. There is one permitted event and one
 * forbidden event for each of sockets, adapter indexes and process strings, and each event carries
 * the affected value in ValueEventArgs.
 */
using System;
using Foundation.Common;
using Foundation.Common.Networking;

namespace Foundation.Vpn.Firewall
{
    internal interface IFirewallRuleChangeObserver
    {
        event EventHandler<ValueEventArgs<SocketInfo>> SocketPermitted;
        event EventHandler<ValueEventArgs<SocketInfo>> SocketForbidden;
        event EventHandler<ValueEventArgs<int>> AdapterPermitted;
        event EventHandler<ValueEventArgs<int>> AdapterForbidden;
        event EventHandler<ValueEventArgs<string>> ProcessPermitted;
        event EventHandler<ValueEventArgs<string>> ProcessForbidden;
    }
}
