/*
 * Internal contract for a server exposing a settable array of IP strings.
 */
namespace Velbelor.Windows.Logic.VPN.Server
{
    internal interface IAntiBlockServer
    {
        string[] Ips 
        {
            get;
            set;
        }
    }
}
