/*
 * Exposes feature on/off queries and change notifications by forwarding each lookup to
 * FeatureStateResolver and relaying change events raised by MutableFeaturesStateTracker. The
 * subscription made in the constructor links the two. After Dispose removes it, queries still
 * work, but no further change events reach FeatureChanged subscribers.
 */
using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using NLog;

namespace Foundation.Vpn.Features
{
    internal sealed class FeatureManager : IFeatureManager, IDisposable
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly FeatureStateResolver _featureStateResolver;
        private readonly MutableFeaturesStateTracker _mutableFeaturesStateTracker;

        public FeatureManager(
            [NotNull] FeatureStateResolver featureStateResolver,
            [NotNull] MutableFeaturesStateTracker mutableFeaturesStateTracker)
        {
            Check.NotNull(featureStateResolver, nameof(featureStateResolver));
            Check.NotNull(mutableFeaturesStateTracker, nameof(mutableFeaturesStateTracker));

            _featureStateResolver = featureStateResolver;
            _mutableFeaturesStateTracker = mutableFeaturesStateTracker;

            // Events are relayed from construction onward, and the tracker keeps a reference to
            // this instance through the handler until Dispose removes it.
            _mutableFeaturesStateTracker.FeatureChanged += OnFeatureChanged;
        }

        public void Dispose()
        {
            _mutableFeaturesStateTracker.FeatureChanged -= OnFeatureChanged;
        }

        public event EventHandler<FeatureChangedEventArgs> FeatureChanged;

        public bool IsFeatureEnabled(FeatureKey featureKey)
        {
            _logger.Trace($"{nameof(IsFeatureEnabled)}: {featureKey}");
            
            bool result = _featureStateResolver.IsFeatureEnabled(featureKey);

            // This is logged at Info on every query, unlike the Trace entry above, so each
            // resolved value appears in normal logs.
            _logger.Info($"Feature resolved state: {featureKey}={result}.");
            return result;
        }

        private void OnFeatureChanged(object sender, FeatureChangedEventArgs e)
        {
            _logger.Info($"Feature state changed: {e.FeatureKey}={e.IsFeatureEnabled}.");

            // Re-raises the tracker's arguments unchanged but with this manager as sender, so
            // listeners never see the tracker as the source.
            FeatureChanged?.Invoke(this, e);
        }
    }
}
