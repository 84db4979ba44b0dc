namespace Foundation.Sdk
{
    /// <summary>
    /// The product's own defaults.
    /// </summary>
    public interface IProductSettings
    {
        string DefaultVirtualLocationCode { get; }
    }
}
