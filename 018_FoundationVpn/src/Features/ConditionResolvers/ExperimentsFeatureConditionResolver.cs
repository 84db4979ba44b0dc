using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Experiments;

namespace Foundation.Vpn.Features.ConditionResolvers
{
    /// <summary>
    ///     The class resolves the specified <see cref="ExperimentFeatureCondition" /> using the features from the
    ///     experiments configuration.
    /// </summary>
    internal sealed class ExperimentsFeatureConditionResolver : IFeatureConditionResolver, INotifyFeatureConditionsChanged, IAsyncDisposable, IDisposable
    {
        private readonly SynchronousValueHolder<ExperimentsToggles> _experimentsToggles;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExperimentsFeatureConditionResolver" /> class.
        /// </summary>
        /// <param name="experimentsDiscoverer">
        ///     The service configuration discoverer for the experiments toggles
        ///     configuration.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExperimentsFeatureConditionResolver(IServiceConfigurationDiscoverer<ExperimentsToggles> experimentsDiscoverer)
        {
            Check.NotNull(experimentsDiscoverer, nameof(experimentsDiscoverer));

            // The holder supplies the current experiments configuration synchronously, so Resolve
            // can read it without awaiting.
            _experimentsToggles = experimentsDiscoverer.ToValueHolder();
            // Unsubscribed in Dispose; without that the holder would keep this instance reachable
            // and raise events after disposal.
            _experimentsToggles.ValueChanged += OnExperimentsFeatureTogglesValueChanged;
        }

        /// <summary>
        ///     Occurs when the experiments configuration, and with it the resolved conditions, has changed.
        /// </summary>
        public event EventHandler ConditionsChanged;

        /// <summary>
        ///     Asynchronously releases all resources used by the current instance of the <see cref="ExperimentsFeatureConditionResolver" />
        ///     class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async ValueTask DisposeAsync()
        {
            // The holder is disposed asynchronously first; Dispose then detaches the handler and
            // calls the holder's synchronous Dispose as well, so the holder sees both calls.
            await _experimentsToggles.DisposeAsync()
                                     .ConfigureAwait(false);
            Dispose();
        }

        /// <summary>
        ///     Releases all resources used by the current instance of the <see cref="ExperimentsFeatureConditionResolver" />
        ///     class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            _experimentsToggles.ValueChanged -= OnExperimentsFeatureTogglesValueChanged;
            _experimentsToggles.Dispose();
        }

        #region IFeatureConditionResolver

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanProcess(IFeatureCondition condition)
        {
            return condition is ExperimentFeatureCondition;
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Resolve(IFeatureCondition condition)
        {
            Check.NotNull(condition, nameof(condition));
            var experimentsCondition = Check.OfType<IFeatureCondition, ExperimentFeatureCondition>(condition, nameof(condition));

            // A key absent from the configuration always resolves to false, under either policy.
            if (_experimentsToggles.Value.TryGetValue(experimentsCondition.ExperimentKey, out var experimentValue))
            {
                if (experimentsCondition.Policy == ExperimentFeatureConditionPolicy.Contains)
                {
                    return true;
                }

                // With EqualToTrue, the stored value is turned into text and must parse as a
                // boolean true, ignoring case per bool.TryParse: "True" gives true, "1" or "yes"
                // give false. Any other policy gives false.
                return experimentsCondition.Policy == ExperimentFeatureConditionPolicy.EqualToTrue && bool.TryParse(experimentValue.ToString(), out var isEnabled) && isEnabled;
            }

            return false;
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnExperimentsFeatureTogglesValueChanged(object _, ValueEventArgs<ExperimentsToggles> __)
        {
            // Only signals that conditions may differ now; listeners must call Resolve again to
            // learn the new results.
            ConditionsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
