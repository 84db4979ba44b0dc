/*
 * Asynchronously gets a server load value as a double, using the given credentials.
 */
using System.Net;
using System.Threading.Tasks;

namespace Foundation.Vpn.ServerLoad
{
    public interface IServerLoadChecker
    {
        Task<double> GetServerLoad(NetworkCredential credentials);
    }
}
