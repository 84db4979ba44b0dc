using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Networking;
using JetBrains.Annotations;

namespace Foundation.Vpn.Firewall
{
    /// <summary>
    /// Raises an event when the firewall state changes. Can be passed to the <see cref="IFirewall"/> instance
    /// to consume firewall state changes.
    /// </summary>
    [UsedImplicitly]
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    internal sealed class FirewallRuleChangeObserver : IFirewallRuleChangeObserver, IConsumeFirewallRules
    {
        /// <summary>
        /// Triggered when a socket is permitted
        /// </summary>
        public event EventHandler<ValueEventArgs<SocketInfo>> SocketPermitted;

        /// <summary>
        /// Triggered when a socket is forbidden
        /// </summary>
        public event EventHandler<ValueEventArgs<SocketInfo>> SocketForbidden;

        /// <summary>
        /// Triggered when an adapter is permitted
        /// </summary>
        public event EventHandler<ValueEventArgs<int>> AdapterPermitted;

        /// <summary>
        /// Triggered when an adapter is forbidden
        /// </summary>
        public event EventHandler<ValueEventArgs<int>> AdapterForbidden;

        /// <summary>
        /// Triggered when a process is permitted.
        /// </summary>
        public event EventHandler<ValueEventArgs<string>> ProcessPermitted;

        /// <summary>
        /// Triggered when a process is forbidden
        /// </summary>
        public event EventHandler<ValueEventArgs<string>> ProcessForbidden;

        /// <summary>
        /// Permits a socket
        /// </summary>
        /// <param name="socketInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PermitSocket(SocketInfo socketInfo)
        {
            // Raised synchronously on the caller's thread. With no subscribers, the call does
            // nothing.
            SocketPermitted?.Invoke(this, new ValueEventArgs<SocketInfo>(socketInfo));
        }

        /// <summary>
        /// Forbids a socket
        /// </summary>
        /// <param name="socketInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ForbidSocket(SocketInfo socketInfo)
        {
            SocketForbidden?.Invoke(this, new ValueEventArgs<SocketInfo>(socketInfo));
        }      

        /// <summary>
        /// Permits a network adapter through the VPN
        /// </summary>
        /// <param name="networkAdapterIndex"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDisposable PermitNetworkAdapter(int networkAdapterIndex)
        {
            // Negative adapter indexes are rejected. Zero up to int.MaxValue is accepted.
            Check.InRange(ref networkAdapterIndex, nameof(networkAdapterIndex), 0, int.MaxValue);
            AdapterPermitted?.Invoke(this, new ValueEventArgs<int>(networkAdapterIndex));
            // Disposing the result raises AdapterForbidden with the same index. Handlers are
            // looked up at dispose time, so subscribers added after the permit still hear the
            // forbid.
            return Disposable.Create(() => AdapterForbidden?.Invoke(this, new ValueEventArgs<int>(networkAdapterIndex)));
        }

        /// <summary>
        /// Permits a process
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDisposable PermitProcess(string path)
        {
            // Empty paths are rejected before any event fires, so listeners never see an empty
            // process path.
            Check.NotEmpty(path, nameof(path));
            ProcessPermitted?.Invoke(this, new ValueEventArgs<string>(path));
            // Disposing the result reverses the permit by raising ProcessForbidden for the same
            // path. There is no matching ForbidProcess method.
            return Disposable.Create(() => ProcessForbidden?.Invoke(this, new ValueEventArgs<string>(path)));
        }
    }
}
