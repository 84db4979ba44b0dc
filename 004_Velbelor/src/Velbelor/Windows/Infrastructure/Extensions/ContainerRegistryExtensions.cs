namespace Velbelor.Windows.Infrastructure.Extensions
{
    using System;
    using NLog;
    using Prism.Ioc;
    using Prism.Unity;
    using Unity;
    using Unity.Lifetime;

    /// <summary>
    ///     Provides extension methods for <see cref="IContainerRegistry" />.
    /// </summary>
    public static class ContainerRegistryExtensions
    {
        /// <summary>
        ///     Registers type of singleton.
        /// </summary>
        /// <param name="registry">The registry.</param>
        /// <param name="from">Providing types.</param>
        /// <param name="to">Instance type.</param>
        public static void RegisterSingleton(this IContainerRegistry registry, Type[] from, Type to)
        {
            registry.RequireNotNull(nameof(registry));
            from.RequireNotNullOrEmpty(nameof(from));
            to.RequireNotNull(nameof(to));

            var container = registry.GetContainer();
            // Registering the concrete type with a container-controlled lifetime makes a single
            // shared instance.
            container.RegisterType(to, new ContainerControlledLifetimeManager());

            // Each mapping resolves through the concrete type's registration, so every listed type
            // yields that same instance; at least one type is required.
            foreach (var type in from)
            {
                container.RegisterType(type, to);
            }
        }
    }
}
