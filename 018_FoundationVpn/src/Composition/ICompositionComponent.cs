namespace Foundation.Composition
{
    /// <summary>
    /// A part of a composition that adds its services to a registrar.
    /// </summary>
    public interface ICompositionComponent
    {
        void Register(ICompositionRegistrar registrar);
    }
}
