namespace Foundation.Composition
{
    /// <summary>
    /// A module that adds its services to a registry.
    /// </summary>
    public interface ICompositionModule
    {
        void Register(ICompositionRegistrar registrar);
    }
}
