using System;
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Composition;
using NLog;

namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// Builds the <see cref="IServiceRegistry"/> of a product: modules add their registrations in
    /// the order they are added, and <see cref="Build"/> makes the registry and starts its scope
    /// services.
    /// </summary>
    public sealed class ServiceRegistryBuilder
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IProductInstance productInstance;
        private ServiceRegistrar registrar;

        public ServiceRegistryBuilder(IProductInstance productInstance)
        {
            this.productInstance = Check.NotNull(productInstance, nameof(productInstance));
        }

        private ServiceRegistrar Registrar => this.registrar ?? throw new InvalidOperationException("The builder is not initialized.");

        public ServiceRegistryBuilder Initialize()
        {
            this.registrar = new ServiceRegistrar();
            this.registrar.RegisterInstance(typeof(IProductInstance), this.productInstance);

            return this;
        }

        /// <summary>
        /// Registers the services every product needs: the registry itself and the catalog of
        /// its value providers.
        /// </summary>
        public ServiceRegistryBuilder RegisterBasicServices()
        {
            this.Registrar.RegisterFactory(typeof(IServiceRegistry), registry => registry);
            this.Registrar.RegisterFactory(typeof(IValueProviderCatalog), registry => registry.ValueProviderCatalog);

            return this;
        }

        /// <summary>
        /// Registers the value providers the SDK's own services read by key, each holding its
        /// default until a product registers its own under the same key.
        /// </summary>
        public ServiceRegistryBuilder RegisterKnownValueProviders()
        {
            this.Registrar.RegisterKnownValueProviders();
            return this;
        }

        /// <summary>
        /// Registers the data container that <c>[Container]</c> paths are opened from; it is also
        /// the registry's <see cref="IDataContainer"/>.
        /// </summary>
        public ServiceRegistryBuilder RegisterRootDataContainer(IDataContainer rootDataContainer)
        {
            Check.NotNull(rootDataContainer, nameof(rootDataContainer));

            this.Registrar.RootDataContainer = rootDataContainer;
            this.Registrar.RegisterInstance(typeof(IDataContainer), rootDataContainer);

            return this;
        }

        /// <summary>
        /// Registers <paramref name="valueProvider"/> under <paramref name="key"/>, for the
        /// parameters and properties marked <c>[Key(key)]</c>.
        /// </summary>
        public ServiceRegistryBuilder RegisterValueProvider<T>(string key, IValueProvider<T> valueProvider)
        {
            Check.NotNull(key, nameof(key));
            Check.NotNull(valueProvider, nameof(valueProvider));

            this.Registrar.ValueProviders[key] = valueProvider;

            return this;
        }

        public ServiceRegistryBuilder AddToRegistry(IServiceModule module)
        {
            Check.NotNull(module, nameof(module));

            module.Register(this.Registrar);

            return this;
        }

        public ServiceRegistryBuilder AddToRegistry(ICompositionModule module)
        {
            Check.NotNull(module, nameof(module));

            module.Register(this.Registrar);

            return this;
        }

        public IServiceRegistry Build()
        {
            ServiceRegistry registry = new ServiceRegistry(this.Registrar);
            this.registrar = null;

            Logger.Trace("Starting the scope services of the registry.");
            registry.StartScopeServices();

            return registry;
        }
    }
}
