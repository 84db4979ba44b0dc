/*
 * Raises UpdateTriggered each time the "DivertTraffic" value in the catalog changes.
 */
using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Update.Runner;

namespace Foundation.Vpn.Update
{
    internal sealed class UpdateRunnerTrigger : IUpdateRunnerTrigger, IDisposable
    {
        private readonly IDisposable _sub;

        public UpdateRunnerTrigger(IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));
            // The subscription is kept in _sub for Dispose; the event is raised with empty
            // arguments whatever the new value is.
            valueProviderCatalog
                .Get<Bool>("DivertTraffic")
                .TryObserveValueChanged<Bool>((c, e) => UpdateTriggered.SafeInvoke<EventArgs>(this, EventArgs.Empty), out _sub);
        }

        public event EventHandler UpdateTriggered;

        public void Dispose()
        {
            // The null check lets Dispose run even when no subscription was stored.
            _sub?.Dispose();
        }
    }
}
