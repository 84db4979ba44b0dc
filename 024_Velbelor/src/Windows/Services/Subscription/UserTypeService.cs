/*
 * Mirrors the user type held by a subscription service and republishes changes to it. The
 * constructor attaches to the service's SubscriptionInfoChanged event and seeds the current value
 * from its SubscriptionInfo. Each later event logs the new type at trace level and passes it
 * through the private setter, which raises UserTypeChanged only when the value actually differs.
 * Dispose detaches the handler so the service stops calling into this instance.
 */
namespace Velbelor.Windows.Services.Subscription
{
    using System;
    using Velbelor.Windows.Services.Subscription;
    using Foundation.Common;
    using NLog;


    internal sealed class UserTypeService: 
        IUserTypeService,
        IDisposable
    {
      
        
        private static readonly NLog.ILogger Logger;
        /// <summary>
        /// Backing value compared in the setter; it holds the enum default until the constructor
        /// copies the service's current type.
        /// </summary>
        private Velbelor.Windows.Services.Subscription.UserType userType;
        
        //DATA
        private readonly Velbelor.Windows.Services.Subscription.ISubscriptionService subscriptionService;
        
        
        //CONSTR
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static UserTypeService()
        {
            RuntimeGuard.Bootstrap.Initialize();
            Logger = NLog.LogManager.GetCurrentClassLogger();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public UserTypeService(Velbelor.Windows.Services.Subscription.ISubscriptionService e)
        {
            RuntimeGuard.Bootstrap.Initialize();
            
            
            // The field must be assigned here because the next steps read it through the
            // SubscriptionService property.
            this.subscriptionService = Validation.Guard.NotNull<Velbelor.Windows.Services.Subscription.ISubscriptionService>(e, EncodedStrings.StringTable.Get(6418));
            
            
            // The handler is attached before the initial read, so a change delivered after this
            // point still reaches the setter.
            this.SubscriptionService.SubscriptionInfoChanged += this.HandleSubscriptionInfoChanged;
            
            
            // Seeding goes through the setter, but no listener can have attached to
            // UserTypeChanged yet during construction.
            this.UserType = this.SubscriptionService.SubscriptionInfo.UserType;
        }
        
        
        
        
        public event Foundation.Common.ValueEventHandler<Velbelor.Windows.Services.Subscription.UserType> UserTypeChanged;
        
        public Velbelor.Windows.Services.Subscription.UserType UserType 
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get 
            {
                return this.userType;
            }
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set 
            {
                // Repeated values are dropped, so two info changes that carry the same type raise
                // UserTypeChanged once.
                if ((this.userType == value))
                {
                    return;
                }
                
                this.userType = value;
                // The field is updated before emitting, so handlers that read UserType see the new
                // value.
                Foundation.Common.SystemExtensions.SafeEmit(this.UserTypeChanged, ((object)(this)), value);
            }
        }
        
        private Velbelor.Windows.Services.Subscription.ISubscriptionService SubscriptionService 
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get 
            {
                return this.subscriptionService;
            }
        }

        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleSubscriptionInfoChanged(object sender, Foundation.Common.ValueEventArgs<Velbelor.Windows.Services.Subscription.SubscriptionInfo> e)
        {
            Logger.Trace(((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)), EncodedStrings.StringTable.Get(3844), EncodedStrings.StringTable.Get(6460), EncodedStrings.StringTable.Get(6522), e.Value.UserType);
            // The setter, not this handler, decides whether listeners are notified.
            this.UserType = e.Value.UserType;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Dispose() {
            // Without this, the service's event keeps a reference to this instance and keeps
            // driving its setter after disposal.
            this.SubscriptionService.SubscriptionInfoChanged -= this.HandleSubscriptionInfoChanged;
        }
    }
}
