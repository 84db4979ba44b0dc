using System;
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;

namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// Records the registrations of the modules until the registry is built, so that a decorator
    /// or a collection entry registered later still reaches the services that take it.
    /// </summary>
    internal sealed class ServiceRegistrar : IServiceRegistrar, IValueProviderRegistrar
    {
        /// <summary>
        /// Per service: what provides it (an implementation type, a <see cref="Instance"/> or a
        /// <see cref="Factory"/>), followed by its decorators, innermost first.
        /// </summary>
        internal Dictionary<Type, List<object>> Services { get; } = new Dictionary<Type, List<object>>();

        internal Dictionary<Type, List<Type>> Collections { get; } = new Dictionary<Type, List<Type>>();

        internal Dictionary<string, object> ValueProviders { get; } = new Dictionary<string, object>(StringComparer.Ordinal);

        internal IDataContainer RootDataContainer { get; set; }

        public void RegisterSingleton(Type[] serviceTypes, Type implementationType)
        {
            Check.NotNull(serviceTypes, nameof(serviceTypes));
            CheckImplementation(implementationType);

            foreach (Type serviceType in serviceTypes)
            {
                CheckAssignable(serviceType, implementationType);
                this.Services[serviceType] = new List<object> { implementationType };
            }
        }

        public void AppendToSingletonCollection(Type serviceType, Type implementationType)
        {
            CheckImplementation(implementationType);
            CheckAssignable(serviceType, implementationType);

            if (!this.Collections.TryGetValue(serviceType, out List<Type> implementations))
            {
                this.Collections.Add(serviceType, implementations = new List<Type>());
            }

            implementations.Add(implementationType);
        }

        public void RegisterSingletonDecorator(Type serviceType, Type decoratorType)
        {
            CheckImplementation(decoratorType);
            CheckAssignable(serviceType, decoratorType);

            if (!this.Services.TryGetValue(serviceType, out List<object> chain))
            {
                throw new InvalidOperationException($"{decoratorType} decorates {serviceType}, which is not registered.");
            }

            chain.Add(decoratorType);
        }

        public void RegisterInstance(Type serviceType, object instance)
        {
            Check.NotNull(serviceType, nameof(serviceType));
            Check.NotNull(instance, nameof(instance));
            CheckAssignable(serviceType, instance.GetType());

            this.Services[serviceType] = new List<object> { new Instance(instance) };
        }

        /// <summary>
        /// Registers a module's value provider under <paramref name="key"/> unless one is there
        /// already: what the product registered wins over the modules' defaults.
        /// </summary>
        public void Register<T>(string key, IValueProvider<T> provider)
        {
            Check.NotNull(key, nameof(key));
            Check.NotNull(provider, nameof(provider));

            if (!this.ValueProviders.ContainsKey(key))
            {
                this.ValueProviders.Add(key, provider);
            }
        }

        /// <summary>
        /// The values the SDK's own services share by key, at their defaults.
        /// </summary>
        internal void RegisterKnownValueProviders()
        {
            this.Register("SessionId", Valuable.Create<GuidObject>(default));
            this.Register("BlockFilterState", Valuable.Create(Bool.False));
            // The user's "reconnect automatically" is what the auto-reconnect conditions read as
            // the handling of an unexpected brake of the connection.
            var reconnectAutomatically = Valuable.Create(Bool.True);
            this.Register("ReconnectAutomatically", reconnectAutomatically);
            this.Register("HandleUnexpectedBrake", reconnectAutomatically);
        }

        internal void RegisterFactory(Type serviceType, Func<ServiceRegistry, object> factory)
        {
            this.Services[serviceType] = new List<object> { new Factory(factory) };
        }

        private static void CheckImplementation(Type implementationType)
        {
            Check.NotNull(implementationType, nameof(implementationType));

            if (implementationType.IsAbstract || implementationType.IsInterface)
            {
                throw new ArgumentException($"{implementationType} cannot be created.", nameof(implementationType));
            }
        }

        private static void CheckAssignable(Type serviceType, Type implementationType)
        {
            Check.NotNull(serviceType, nameof(serviceType));

            if (!serviceType.IsAssignableFrom(implementationType))
            {
                throw new ArgumentException($"{implementationType} is not a {serviceType}.", nameof(implementationType));
            }
        }

        internal sealed class Instance
        {
            public Instance(object value)
            {
                Value = value;
            }

            public object Value { get; }
        }

        internal sealed class Factory
        {
            public Factory(Func<ServiceRegistry, object> create)
            {
                Create = create;
            }

            public Func<ServiceRegistry, object> Create { get; }
        }
    }
}
