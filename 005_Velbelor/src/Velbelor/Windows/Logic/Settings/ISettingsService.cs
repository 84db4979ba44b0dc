/*
 * Declares loading and saving Settings, reading and writing the service and management ports, and
 * adding or removing system startup.
 */
using Velbelor.Windows.Common.Interfaces;

namespace Velbelor.Windows.Logic.Settings
{
    public interface ISettingsService
    {
        Settings LoadSettings();
        void SaveSettings(Settings settings);
        int ReadServicePort();
        void WriteServicePort(int port);
        int ReadManagementPort();
        void WriteManagementPort(int port);
        void AddToSystemStartup();
        void RemoveFromSystemStartup();
    }
}
