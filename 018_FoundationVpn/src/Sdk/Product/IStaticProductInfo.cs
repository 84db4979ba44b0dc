namespace Foundation.Sdk
{
    /// <summary>
    /// The fixed names of the product.
    /// </summary>
    public interface IStaticProductInfo
    {
        string PrimaryCanonicalName { get; }

        string TrackingAppName { get; }

        string PartnerApiCarrierID { get; }
    }
}
