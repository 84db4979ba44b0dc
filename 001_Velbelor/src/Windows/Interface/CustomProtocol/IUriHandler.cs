/*
 * A WCF service contract with one operation that passes a URI on for handling.
 */
using System;
using System.ServiceModel;

namespace Velbelor.Windows.Interface.CustomProtocol
{
    [ServiceContract]
    public interface IUriHandler
    {
        [OperationContract]
        void HandleUri(Uri uri);
    }
}
