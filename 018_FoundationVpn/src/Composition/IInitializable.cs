namespace Foundation.Composition
{
    /// <summary>
    /// A service that the registry initializes right after it has been created.
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }
}
