/*
 * Declares starting the updater, with a flag telling whether to wait for its exit.
 */
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.Updater
{
    public interface IUpdaterService
    {
        Task StartUpdater(bool waitForExit);
    }
}
