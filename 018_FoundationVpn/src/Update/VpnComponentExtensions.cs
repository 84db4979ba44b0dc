/*
 * Extension methods that register update hooks on a VpnComponent. Each one adds a composition
 * component that appends a singleton to a collection registration: a trigger, a runner guard or a
 * download guard. Each returns the same component so calls can be chained.
 */
using Foundation.Annotations;
using Foundation.Composition;
using Foundation.Update.Download;
using Foundation.Update.Runner;

namespace Foundation.Vpn.Update
{
    public static class VpnComponentExtensions
    {
        /// <summary>
        /// Registers UpdateRunnerTrigger alongside any other update triggers, so changes to the
        /// traffic-diverting value start an update run.
        /// </summary>
        public static VpnComponent TriggerUpdateOnTrafficDivertedChanged(this VpnComponent component)
        {
            Check.NotNull(component, nameof(component));
            component.AddComponent(CompositionComponent.Create(registrar =>
                registrar.AppendToSingletonCollection<IUpdateRunnerTrigger, UpdateRunnerTrigger>()
            ));

            return component;
        }

        /// <summary>
        /// Appends UpdateRunnerGuard to the runner guards, so updates are refused while the VPN is
        /// in an active or transitional state.
        /// </summary>
        public static VpnComponent PreventUpdateWhenConnected(this VpnComponent component)
        {
            Check.NotNull(component, nameof(component));
            component.AddComponent(CompositionComponent.Create(registrar =>
                registrar.AppendToSingletonCollection<IUpdateRunnerGuard, UpdateRunnerGuard>()
            ));

            return component;
        }

        /// <summary>
        /// Appends UpdateDownloaderGuard to the download guards, so downloads are refused while
        /// there is no internet connection.
        /// </summary>
        public static VpnComponent PreventUpdateDownloadAttemptWithoutInternet(this VpnComponent component)
        {
            Check.NotNull(component, nameof(component));
            component.AddComponent(CompositionComponent.Create(registrar =>
                registrar.AppendToSingletonCollection<IUpdateDownloaderGuard, UpdateDownloaderGuard>()
            ));

            return component;
        }
    }
}
