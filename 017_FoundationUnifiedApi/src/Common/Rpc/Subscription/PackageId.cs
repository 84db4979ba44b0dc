namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The kinds of package a subscription holds.
    /// </summary>
    public enum PackageId
    {
        FreePackageId,
        Premium,
        Business,
        Teams
    }
}
