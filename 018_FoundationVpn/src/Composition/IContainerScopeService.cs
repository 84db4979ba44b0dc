using System;

namespace Foundation.Composition
{
    /// <summary>
    /// A service that lives as long as the registry: created and initialized when the registry is
    /// built, disposed with it.
    /// </summary>
    public interface IContainerScopeService : IInitializable, IDisposable
    {
    }
}
