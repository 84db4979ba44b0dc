/*
 * Each setter returns an IAuthorizationStringBuilder, so calls can be chained before Build
 * produces the string. The builder is disposable.
 */
using System;
using System.Net;

namespace Foundation.Vpn.Identity
{
    public interface IAuthorizationStringBuilder : IDisposable
    {
        IAuthorizationStringBuilder Protocol(Protocol protocol);
        IAuthorizationStringBuilder ServerEndPoint(IPEndPoint endPoint);
        IAuthorizationStringBuilder ServerDomain(string domain);
        IAuthorizationStringBuilder JwtAuthentication(bool useJwtAuthentication);
        string Build();
    }
}
