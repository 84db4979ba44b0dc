/*
 * Contract for loading and saving Setting, reading and writing the service and management ports,
 * and toggling the application's system startup entry.
 */
namespace Velbelor.Windows.Logic.Settings
{
    public interface ISettingService
    {
        Setting LoadSettings();
        void SaveSettings(Setting setting);

        int ReadServicePort();
        void WriteServicePort(int port);

        int ReadManagementPort();
        void WriteManagementPort(int port);

        void AddToSystemStartup();

        void RemoveFromSystemStartup();
    }
}
