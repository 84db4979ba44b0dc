namespace Foundation.Vpn.Common
{
    /// <summary>
    /// What IVpnManager.StartVpn hands back for a started tunnel; its managers add no members.
    /// </summary>
    public interface IVpnStatus
    {
    }
}
