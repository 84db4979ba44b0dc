/*
 * Wires premium services into a composition registrar and adds an "is premium" value, initially
 * Bool.False, through the value provider registrar captured by the constructor.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Composition;

namespace Foundation.Premium
{
    public sealed class PremiumModule : ICompositionModule
    {
        private readonly IValueProviderRegistrar _valueProviderRegistrar;

        public PremiumModule(IValueProviderRegistrar valueProviderRegistrar)
        {
            Check.NotNull(valueProviderRegistrar, nameof(valueProviderRegistrar));
            _valueProviderRegistrar = valueProviderRegistrar;
        }

        public void Register(ICompositionRegistrar registrar)
        {
            Check.NotNull(registrar, nameof(registrar));

            registrar.RegisterSingleton<IUserStatus, UserStatus>();
            registrar.AppendToSingletonCollection<IModuleScopeService, IsPremiumSubscriptionValuableSynchronizer>();

            // The value is registered here rather than in the constructor, so it only exists once
            // Register has run.
            _valueProviderRegistrar.Register("is premium", Valuable.Create(Bool.False));
        }
    }
}
