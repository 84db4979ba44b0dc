/*
 * Declares one asynchronous tracking attempt whose task yields a success flag.
 */
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.Kochava
{
    public interface IKochavaService
    {
        Task<bool> TryTrackAsync();
    }
}
