/*
 * Exposes two read-only flags: first run, and first run after an update.
 */
namespace Velbelor.Windows.Services.FirstRun
{
    public interface IFirstRunService
    {
        bool FirstRun { get; }
        bool FirstRunAfterUpdate { get; }
    }
}
