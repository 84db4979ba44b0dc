/*
 * WCF service contract with one operation that receives a URI.
 */
using System;
using System.ServiceModel;

namespace Velbelor.Windows.Logic.CustomProtocol
{
    [ServiceContract]
    public interface IUriHandler
    {
        [OperationContract]
        void HandleUri(Uri uri);
    }
}
