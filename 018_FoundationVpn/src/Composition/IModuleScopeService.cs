namespace Foundation.Composition
{
    /// <summary>
    /// A service of a module that is created and initialized when the registry is built.
    /// </summary>
    public interface IModuleScopeService : IInitializable
    {
    }
}
