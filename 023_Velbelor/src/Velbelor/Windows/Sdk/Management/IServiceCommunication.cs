using System;
using System.ServiceModel;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Sdk.Management
{
    /// <summary>
    /// Management communication with serviceName service.
    /// </summary>
    public interface IServiceCommunication
    {
        /// <summary>
        /// Management channel established.
        /// </summary>
        event EventHandler Establish;

        /// <summary>
        /// Management channel dropped.
        /// </summary>
        event EventHandler Drop;

        /// <summary>
        /// Indicates that communication is established.
        /// </summary>
        bool IsEstablished { get; }

        /// <summary>
        /// Returns the management client.
        /// <remarks>
        /// Please keep in mind that after subscription to
        /// the drop event of the <see cref="ICommunicationObject"/>
        /// the returned value of this property could be invalid
        /// and return invalid/corrupted/corrupted-state object.
        /// </remarks>
        /// </summary>
        /// <returns><see cref="IManagementChannel"/>.</returns>
        IManagementChannel GetChannel();
    }
}
