/*
 * Stamps each hit with the application version, name and ID taken from the product instance. A
 * subclass can replace any of the three by returning a non-null value from the virtual override
 * properties.
 */
using Foundation.Annotations;
using Foundation.Analytics.GA.Builder;
using Foundation.Sdk;
using Foundation.Vpn.Sdk;

namespace Foundation.Analytics.GA.Appender
{
    public class ProductInstanceAppInfoParametersAppender : IAnalyticsParametersAppender
    {
        public ProductInstanceAppInfoParametersAppender(IProductInstance productInstance)
        {
            ProductInstance = Check.NotNull(productInstance, nameof(productInstance));
        }

        private IProductInstance ProductInstance { get; }

        protected virtual string VersionOverride => null;

        protected virtual string NameOverride => null;

        protected virtual string IdOverride => null;

        public TBuilder AppendTo<TBuilder>(TBuilder builder)
            where TBuilder : HitBuilder
        {
            // Unless NameOverride is non-null, the name is read through a cast to
            // IStaticProductInfo, so an instance that does not implement that interface makes this
            // cast throw.
            return builder.ApplicationVersion(VersionOverride ?? ProductInstance.Version.ToString()).ApplicationName(NameOverride ?? ((IStaticProductInfo)ProductInstance).PrimaryCanonicalName).ApplicationID(IdOverride ?? ProductInstance.PackageId);
        }
    }
}
