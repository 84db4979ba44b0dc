/*
 * WCF service contract exposing one operation that accepts a Uri.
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
