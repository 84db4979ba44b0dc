/*
 * Extends the desktop SDK composition with this product's registrations. The root components gain
 * static product info and settings. The additional SDK components add the product instance,
 * service names and catalogs, analytics, tracking, App Center and service discovery. Each
 * component registers its types into a shared registrar, so VelbelorServiceNameInfo can take
 * IProductInstance as a constructor argument because that type is registered in the same sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Velbelor.Shared;
using Foundation.Annotations;
using Foundation.AppCenter;
using Foundation.Common.Data;
using Foundation.Composition;
using Vpn.Client.Sdk;
using Vpn.Common.Sdk.Analytics;
using Vpn.Common.Sdk.Tracking.Gpr;
using Vpn.Client.Services.ServiceDiscovery.Unified;
using Vpn.Client.Sdk.Management;
using Foundation.Sdk;

namespace Velbelor.Client.Desktop
{
    internal sealed class VelbelorSdkModule : DesktopSdkModule
    {
        #region SdkModule members

        protected override IEnumerable<ICompositionComponent> RootComponents
        {
            get
            {
                // Keeps every root component from the base class and adds the product info
                // registration last.
                return base.RootComponents.Append(CompositionComponent.Create(RegisterProductInfo));
            }
        }

        /// <summary>
        /// Written as an iterator, so no component is created until the caller enumerates the
        /// sequence, and then each is created in the order yielded.
        /// </summary>
        protected override IEnumerable<ICompositionComponent> GetAdditionalSdkComponents(IValueProviderRegistrar valueProviderRegistrar)
        {
            yield return CompositionComponent.Create(RegisterProductInstance);

            yield return new VelbelorSdkServiceComponent();
            yield return new ApplicationAnalyticsComponent(new VelbelorAnalyticsInfo());
            yield return new GprTrackingComponent("<product tag>", valueProviderRegistrar);
            yield return new AppCenterComponent();
            yield return new UnifiedServiceDiscoveryClientActiveComponent();

            yield return CompositionComponent.Create(RegisterAppCenterSecret);
        }

        #endregion

        #region Private methods

        private static void RegisterProductInfo(ICompositionRegistrar registrar)
        {
            // These are fixed instances; VelbelorProductInstance, registered separately, inherits
            // the same static values from VelbelorStaticProductInfo.
            registrar.RegisterInstance<IStaticProductInfo>(new VelbelorStaticProductInfo());
            registrar.RegisterInstance<IProductSettings>(new VelbelorProductSettings());
        }

        private static void RegisterProductInstance(ICompositionRegistrar registrar)
        {
            registrar.RegisterSingleton<IProductInstance, VelbelorProductInstance>();
        }

        private static void RegisterAppCenterSecret(ICompositionRegistrar registrar)
        {
            registrar.RegisterSingleton<IAppCenterSecret, VelbelorAppCenterSecret>();
        }

        #endregion
    }

    internal sealed class VelbelorSdkServiceComponent : ICompositionComponent
    {
        #region ICompositionComponent members

        public void Register(ICompositionRegistrar registrar)
        {
            // Fails fast on a null registrar before any registration happens.
            Check.NotNull(registrar, nameof(registrar));

            registrar.RegisterSingleton<IServiceNameInfo, VelbelorServiceNameInfo>();

            registrar.RegisterSingleton<IPathCatalog, VelbelorPathCatalog>();
            // Appending, unlike RegisterSingleton, adds to a collection for the interface, so
            // other feature toggle or container scope entries can sit beside these.
            registrar.AppendToSingletonCollection<Foundation.Common.Features.Toggling.IFeatureToggleCatalog, FeatureToggleCatalog>();
            registrar.AppendToSingletonCollection<IContainerScopeService, VelbelorGlobalPropertiesAppender>();

            registrar.RegisterSingleton<Client.Interface.Services.IExternalLinkCatalog, Client.Interface.Services.DefaultExternalLinkCatalog>();
        }

        #endregion
    }
}
