using System;
using Microsoft.Win32;

namespace Velbelor.Windows.Services.Power
{
    /// <summary>
    /// Suspend and resume of the machine, from the system's power-mode notices; they are raised
    /// between Attach and Detach.
    /// </summary>
    internal static class PowerModeEvents
    {
        public static event EventHandler Resume;

        public static event EventHandler Suspend;

        public static void Attach()
        {
            SystemEvents.PowerModeChanged += HandlePowerModeChanged;
        }

        public static void Detach()
        {
            SystemEvents.PowerModeChanged -= HandlePowerModeChanged;
        }

        private static void HandlePowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {
                Resume?.Invoke(sender, EventArgs.Empty);
            }
            else if (e.Mode == PowerModes.Suspend)
            {
                Suspend?.Invoke(sender, EventArgs.Empty);
            }
        }
    }
}
