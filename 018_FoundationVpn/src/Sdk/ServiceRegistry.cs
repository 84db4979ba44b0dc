using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Foundation.Common.Data;
using Foundation.Composition;
using Foundation.Vpn.Sdk.IoC;
using Unity;
using Unity.Lifetime;

namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// The service registry on a Unity container. Every implementation type is one singleton of
    /// the container, created with its longest public constructor; <c>[Key]</c>,
    /// <c>[Container]</c> and <c>[Externally]</c> are honoured, and created services that are
    /// <see cref="IInitializable"/> are initialized. Disposing the registry disposes them.
    /// </summary>
    internal sealed class ServiceRegistry : IServiceRegistry
    {
        private static readonly Type[] CollectionTypes =
        {
            typeof(IEnumerable<>), typeof(IReadOnlyCollection<>), typeof(IReadOnlyList<>), typeof(ICollection<>), typeof(IList<>)
        };

        private readonly IUnityContainer container;
        private readonly Dictionary<string, object> valueProviders;
        private readonly IDataContainer rootDataContainer;
        // The container holds an externally owned instance only weakly; the registry keeps it alive.
        private readonly List<object> instances = new List<object>();

        public ServiceRegistry(ServiceRegistrar registrar)
        {
            this.container = new UnityContainer();
            this.valueProviders = new Dictionary<string, object>(registrar.ValueProviders, StringComparer.Ordinal);
            this.rootDataContainer = registrar.RootDataContainer;
            this.ValueProviderCatalog = new Catalog(this.valueProviders);

            foreach (KeyValuePair<Type, List<object>> service in registrar.Services)
            {
                List<object> chain = service.Value;
                for (int layer = 0; layer < chain.Count; layer++)
                {
                    // The outermost decorator is the service; the layers below it are named.
                    string name = layer == chain.Count - 1 ? null : LayerName(service.Key, layer);
                    string inner = layer == 0 ? null : LayerName(service.Key, layer - 1);
                    this.Register(service.Key, name, chain[layer], inner);
                }
            }

            foreach (KeyValuePair<Type, List<Type>> collection in registrar.Collections)
            {
                Type serviceType = collection.Key;
                List<Type> implementations = collection.Value;
                foreach (Type implementation in implementations)
                {
                    this.RegisterImplementation(implementation, null, null);
                }

                Func<IUnityContainer, object> resolveAll = c =>
                {
                    Array all = Array.CreateInstance(serviceType, implementations.Count);
                    for (int i = 0; i < all.Length; i++)
                    {
                        all.SetValue(c.Resolve(implementations[i], null), i);
                    }

                    return all;
                };
                this.container.RegisterFactory(serviceType.MakeArrayType(), null, resolveAll);
                // IEnumerable<T> is a stream: its services are created as it is enumerated, so a
                // service may take the collection that holds a service which takes it in turn
                // (the feature resolvers and the feature state resolver).
                MethodInfo cast = typeof(Enumerable).GetMethod(nameof(Enumerable.Cast)).MakeGenericMethod(serviceType);
                this.container.RegisterFactory(typeof(IEnumerable<>).MakeGenericType(serviceType), null, c => cast.Invoke(null, new object[] { implementations.Select(i => c.Resolve(i, null)) }));
                foreach (Type collectionType in CollectionTypes.Skip(1))
                {
                    this.container.RegisterFactory(collectionType.MakeGenericType(serviceType), null, resolveAll);
                }
            }
        }

        internal IValueProviderCatalog ValueProviderCatalog { get; }

        public T GetInstance<T>() => (T)this.GetInstance(typeof(T));

        public object GetInstance(Type serviceType) => this.ResolveType(serviceType);

        /// <summary>
        /// Creates the module and container scope services, which initializes them.
        /// </summary>
        internal void StartScopeServices()
        {
            this.GetInstance<IEnumerable<IModuleScopeService>>().ToList();
            this.GetInstance<IEnumerable<IContainerScopeService>>().ToList();
        }

        public void Dispose() => this.container.Dispose();

        public ValueTask DisposeAsync()
        {
            this.Dispose();

            return default;
        }

        private static string LayerName(Type serviceType, int layer) => serviceType.FullName + "#" + layer;

        private void Register(Type serviceType, string name, object entry, string inner)
        {
            switch (entry)
            {
                case ServiceRegistrar.Instance instance:
                    this.container.RegisterInstance(serviceType, name, instance.Value, new ExternallyControlledLifetimeManager());
                    this.instances.Add(instance.Value);
                    break;
                case ServiceRegistrar.Factory factory:
                    // What a factory gives is owned elsewhere (the registry itself, for one), so
                    // the container does not dispose it.
                    this.container.RegisterFactory(serviceType, name, c => factory.Create(this), new ExternallyControlledLifetimeManager());
                    break;
                case Type implementation:
                    // A decorator is a singleton of its own per service it wraps.
                    string implementationName = inner == null ? null : serviceType.FullName + ">" + inner;
                    this.RegisterImplementation(implementation, implementationName, inner == null ? null : serviceType);
                    if (implementation != serviceType || name != null || implementationName != null)
                    {
                        this.container.RegisterFactory(serviceType, name, c => c.Resolve(implementation, implementationName));
                    }

                    break;
            }
        }

        private void RegisterImplementation(Type implementation, string name, Type decorated)
        {
            if (!this.container.IsRegistered(implementation, name))
            {
                string inner = decorated == null ? null : name.Substring(decorated.FullName.Length + 1);
                this.container.RegisterFactory(implementation, name, c => this.Create(implementation, decorated, inner), new ContainerControlledLifetimeManager());
            }
        }

        private object Create(Type implementation, Type decorated, string inner)
        {
            ConstructorInfo constructor = implementation.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault() ?? throw new InvalidOperationException($"{implementation} has no public constructor.");

            object[] arguments = constructor.GetParameters()
                .Select(p => p.ParameterType == decorated ? this.container.Resolve(decorated, inner) : this.Resolve(p.ParameterType, p))
                .ToArray();
            object service = constructor.Invoke(arguments);

            foreach (PropertyInfo property in implementation.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (property.IsDefined(typeof(ExternallyAttribute)) || (property.SetMethod?.IsDefined(typeof(ExternallyAttribute)) ?? false))
                {
                    property.SetValue(service, this.Resolve(property.PropertyType, property));
                }
            }

            (service as IInitializable)?.Initialize();
            (service as IServiceControls)?.Initialize();

            return service;
        }

        private object Resolve(Type type, ICustomAttributeProvider target)
        {
            KeyAttribute key = target.GetCustomAttributes(typeof(KeyAttribute), false).OfType<KeyAttribute>().FirstOrDefault();
            if (key != null)
            {
                if (!this.valueProviders.TryGetValue(key.Key, out object valueProvider) || !type.IsInstanceOfType(valueProvider))
                {
                    throw new InvalidOperationException($"No {type} is registered under the key '{key.Key}'.");
                }

                return valueProvider;
            }

            ContainerAttribute dataContainer = target.GetCustomAttributes(typeof(ContainerAttribute), false).OfType<ContainerAttribute>().FirstOrDefault();
            if (dataContainer != null)
            {
                return this.OpenDataContainer(dataContainer.Path);
            }

            return this.ResolveType(type);
        }

        /// <summary>
        /// A class nothing registered is created anew each time it is asked for, as Unity would,
        /// but with the registry's keys, containers and initialization.
        /// </summary>
        private object ResolveType(Type type)
        {
            bool unregisteredClass = type.IsClass && !type.IsAbstract && !type.IsArray && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
                && !this.container.IsRegistered(type);

            return unregisteredClass ? this.Create(type, null, null) : this.container.Resolve(type, null);
        }

        private object OpenDataContainer(string path)
        {
            if (this.rootDataContainer == null)
            {
                throw new InvalidOperationException("No root data container is registered.");
            }

            return path == "/" ? this.rootDataContainer : this.rootDataContainer.Open(path);
        }

        private sealed class Catalog : IValueProviderCatalog
        {
            private readonly Dictionary<string, object> valueProviders;

            public Catalog(Dictionary<string, object> valueProviders)
            {
                this.valueProviders = valueProviders;
            }

            public IValueProvider<T> Get<T>(string key) =>
                this.TryGet(key, out IValueProvider<T> provider) ? provider : throw new KeyNotFoundException($"No {typeof(IValueProvider<T>)} is registered under the key '{key}'.");

            public bool TryGet<T>(string key, out IValueProvider<T> provider)
            {
                provider = this.valueProviders.TryGetValue(key, out object value) ? value as IValueProvider<T> : null;

                return provider != null;
            }
        }
    }
}
