using System;

namespace Foundation.Composition
{
    /// <summary>
    /// Collects the registrations of composition modules and components. Every registration is a
    /// singleton of the container it is built into.
    /// </summary>
    public interface ICompositionRegistrar
    {
        /// <summary>
        /// Registers one singleton of <paramref name="implementationType"/> that serves every type
        /// of <paramref name="serviceTypes"/>; a later registration of a service type replaces an
        /// earlier one.
        /// </summary>
        void RegisterSingleton(Type[] serviceTypes, Type implementationType);

        /// <summary>
        /// Appends a singleton of <paramref name="implementationType"/> to the collection of
        /// <paramref name="serviceType"/>, resolved as <c>IEnumerable&lt;T&gt;</c> and the like.
        /// </summary>
        void AppendToSingletonCollection(Type serviceType, Type implementationType);

        /// <summary>
        /// Wraps the current registration of <paramref name="serviceType"/>: the decorator gets the
        /// service registered before it and takes its place.
        /// </summary>
        void RegisterSingletonDecorator(Type serviceType, Type decoratorType);

        /// <summary>
        /// Registers a ready-made instance of <paramref name="serviceType"/>.
        /// </summary>
        void RegisterInstance(Type serviceType, object instance);
    }
}
