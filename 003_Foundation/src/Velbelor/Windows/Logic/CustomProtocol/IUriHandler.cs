namespace Velbelor.Windows.Logic.CustomProtocol
{
    using System;
    using System.ServiceModel;
    /// <summary>
    ///     Allows communication between instances. Used by the URI protocol to pass messages between instances.
    /// </summary>
    [ServiceContract]
    public interface IUriHandler
    {
        /// <summary>Passes a message to the instance.</summary>
        /// <param name="uri">Message to pass.</param>
        [OperationContract]
        void HandleUri(Uri uri);
    }
}
