/*
 * Contract for reading native crash report settings, refreshing them asynchronously, and being
 * notified of changes through an event.
 */
using System;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.NativeCrashReport;

using Common;

[PublicAPI]
internal interface INativeCrashReportSettingsService
{
    /// <summary>
    /// The event payload wraps the settings object in ValueEventArgs.
    /// </summary>
    event EventHandler<ValueEventArgs<Vpn.ServiceDiscovery.NativeCrashReport.NativeCrashReportSettings>> SettingsChanged;

    Vpn.ServiceDiscovery.NativeCrashReport.NativeCrashReportSettings Settings { get; }

    Task RefreshAsync();
}
