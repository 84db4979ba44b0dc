/*
 * Names the three settings sections: general, location and bandwidth.
 */
namespace Velbelor.Windows.Sdk.Settings
{
    internal enum SettingsSection
    {
        General,
        Location,
        Bandwidth
    }
}
