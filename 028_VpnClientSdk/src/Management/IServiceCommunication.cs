/*
 * Describes the service connection that ServiceManagement relies on: it raises Drop and Establish,
 * reports whether it is currently established, and hands out the management channel once the
 * service runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Sdk.Management
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public interface IServiceCommunication
    {
        event EventHandler Establish;

        event EventHandler Drop;

        [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
        bool IsEstablished { get; }

        IManagementChannel GetChannel();
    }
}
