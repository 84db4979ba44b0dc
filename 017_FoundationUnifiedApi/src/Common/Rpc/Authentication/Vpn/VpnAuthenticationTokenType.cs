namespace Foundation.Common.Rpc.Authentication.Vpn
{
    /// <summary>
    /// The kind of token asked for to authenticate a VPN connection.
    /// </summary>
    public enum VpnAuthenticationTokenType
    {
        Undefined = 0,
        Wireguard = 1,
        Elite = 2,
        EliteAnonymous = 3
    }
}
