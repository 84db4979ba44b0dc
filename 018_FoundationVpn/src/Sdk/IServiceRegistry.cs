using System;

namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// The built set of services. Disposing it disposes the services it created.
    /// </summary>
    public interface IServiceRegistry : IDisposable, IAsyncDisposable
    {
        T GetInstance<T>();

        object GetInstance(Type serviceType);
    }
}
