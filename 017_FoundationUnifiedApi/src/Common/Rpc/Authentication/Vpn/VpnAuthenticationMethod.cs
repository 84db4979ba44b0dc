namespace Foundation.Common.Rpc.Authentication.Vpn
{
    /// <summary>
    /// How the VPN connection authenticates, numbered as the backend numbers it.
    /// </summary>
    public enum VpnAuthenticationMethod
    {
        Undefined = 0,
        Wireguard = 1,
        Elite = 2,
        EliteAnonymous = 3
    }
}
