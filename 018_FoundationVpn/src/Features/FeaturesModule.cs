/*
 * Registers the feature-toggling components with the service container. The manager is exposed
 * through IFeatureManager. The resolver, tracker, conditions watcher and dependencies are
 * registered as concrete singletons, so one instance of each is shared by everything that injects
 * it. Collections are built by appending: seven condition resolvers, one toggle catalog, and two
 * toggle validators. FeatureTogglesCatalogValidator runs those validators over the toggles from
 * every catalog.
 */
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Composition;
using Foundation.Vpn.Features.ConditionResolvers;
using Foundation.Vpn.Features.Validators;
using Foundation.Vpn.Sdk;

namespace Foundation.Vpn.Features
{
    /// <summary> Default implementation of 'Feature Manager' module. </summary>
    public sealed class FeaturesModule : IServiceModule
    {
        public void Register([NotNull] IServiceRegistrar registrar)
        {
            Check.NotNull(registrar, nameof(registrar));

            registrar.RegisterSingleton<IFeatureManager, FeatureManager>();
            registrar.RegisterSingleton<IFeatureConditionResolverCatalog, FeatureConditionResolverCatalog>();

            registrar.RegisterSingleton<FeatureStateResolver>();
            registrar.RegisterSingleton<MutableFeaturesStateTracker>();

            registrar.RegisterSingleton<FeatureConditionsWatcher>();
            registrar.RegisterSingleton<FeatureDependencies>();

            // This is added to the IModuleScopeService collection rather than registered as a
            // singleton of its own type, so it is reached only through that collection.
            registrar.AppendToSingletonCollection<IModuleScopeService, FeatureTogglesCatalogValidator>();

            registrar.AppendToSingletonCollection<IFeatureConditionResolver, ConstantFeatureConditionResolver>();
            registrar.AppendToSingletonCollection<IFeatureConditionResolver, OperatorsFeatureConditionResolver>();
            registrar.AppendToSingletonCollection<IFeatureConditionResolver, ExperimentsFeatureConditionResolver>();
            registrar.AppendToSingletonCollection<IFeatureConditionResolver, QuirkFeatureConditionResolver>();
            registrar.AppendToSingletonCollection<IFeatureConditionResolver, RegistryFeatureConditionResolver>();
            registrar.AppendToSingletonCollection<IFeatureConditionResolver, InheritedFeatureConditionResolver>();
            registrar.AppendToSingletonCollection<IFeatureConditionResolver, ProductInstanceFeatureConditionResolver>();

            // Guarantees the toggle catalog collection has at least this one entry. It contributes
            // no toggles, so any toggles come from other registered catalogs.
            registrar.AppendToSingletonCollection<IFeatureToggleCatalog, DummyFeatureToggleCatalog>();

            // Both validators receive the full combined toggle list, and their failure messages
            // are reported together in one exception.
            registrar.AppendToSingletonCollection<IFeatureToggleValidator, RecursionFeatureToggleValidator>();
            registrar.AppendToSingletonCollection<IFeatureToggleValidator, DuplicateFeatureToggleValidator>();
        }

        /// <summary>
        /// Returns an empty sequence, so neither FeatureStateResolver nor the validator gains
        /// toggles from it, and a key stays unregistered unless another catalog declares it.
        /// </summary>
        private sealed class DummyFeatureToggleCatalog : IFeatureToggleCatalog
        {
            public IEnumerable<IFeatureToggle> GetFeatureToggles() => Enumerable.Empty<IFeatureToggle>();
        }
    }
}
