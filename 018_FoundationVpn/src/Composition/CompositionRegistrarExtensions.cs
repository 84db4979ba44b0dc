using System;

namespace Foundation.Composition
{
    /// <summary>
    /// Generic forms of the <see cref="ICompositionRegistrar"/> registrations.
    /// </summary>
    public static class CompositionRegistrarExtensions
    {
        public static void RegisterSingleton<TImplementation>(this ICompositionRegistrar registrar)
            where TImplementation : class
            => registrar.RegisterSingleton(new[] { typeof(TImplementation) }, typeof(TImplementation));

        public static void RegisterSingleton<TService, TImplementation>(this ICompositionRegistrar registrar)
            where TImplementation : class, TService
            => registrar.RegisterSingleton(new[] { typeof(TService) }, typeof(TImplementation));

        public static void RegisterSingleton(this ICompositionRegistrar registrar, Type serviceType, Type implementationType)
            => registrar.RegisterSingleton(new[] { serviceType }, implementationType);

        public static void AppendToSingletonCollection<TService, TImplementation>(this ICompositionRegistrar registrar)
            where TImplementation : class, TService
            => registrar.AppendToSingletonCollection(typeof(TService), typeof(TImplementation));

        public static void AppendToSingletonCollection<TService>(this ICompositionRegistrar registrar, Type implementationType)
            => registrar.AppendToSingletonCollection(typeof(TService), implementationType);

        public static void AppendContainerScopeService<TService>(this ICompositionRegistrar registrar)
            where TService : class, IContainerScopeService
            => registrar.AppendToSingletonCollection(typeof(IContainerScopeService), typeof(TService));

        public static void RegisterSingletonDecorator<TService, TDecorator>(this ICompositionRegistrar registrar)
            where TDecorator : class, TService
            => registrar.RegisterSingletonDecorator(typeof(TService), typeof(TDecorator));

        public static void RegisterInstance<TService>(this ICompositionRegistrar registrar, TService instance)
            => registrar.RegisterInstance(typeof(TService), instance);
    }
}
