/*
 * Publishes the product's device hash as a global "Computer ID" property through the
 * super-property appender, so that later tracked events can carry it. The constructor only
 * validates and stores its two dependencies with Check.NotNull, and the property is registered
 * only when Initialize runs.
 */
using Foundation.Annotations;
using Foundation.Composition;
using Foundation.Sdk;
using Foundation.Common.Tracking.Distribution.Events;

namespace Velbelor.Shared
{
    internal class VelbelorGlobalPropertiesAppender : IContainerScopeService
    {
        private readonly IProductInstance product;
        private readonly ISuperPropertyAppender superPropertyAppender;

        public VelbelorGlobalPropertiesAppender(IProductInstance product, ISuperPropertyAppender superPropertyAppender)
        {
            Check.NotNull(product, nameof(product));
            Check.NotNull(superPropertyAppender, nameof(superPropertyAppender));
            this.product = product;
            this.superPropertyAppender = superPropertyAppender;
        }

        public void Initialize()
        {
            // DeviceHash.Value is read here, so the value registered is the one current when
            // Initialize runs.
            superPropertyAppender.AddGlobalProperty("Computer ID", product.DeviceHash.Value);
        }
    }
}
