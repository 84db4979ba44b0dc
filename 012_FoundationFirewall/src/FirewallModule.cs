using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Composition;
using Foundation.Firewall.Events;
using Foundation.Firewall.Modules;
using Foundation.Firewall.Modules.BypassProcesses;
using Foundation.Firewall.Modules.KillSwitch;
using Foundation.Firewall.Modules.PreventIPLeak;
using Foundation.Firewall.FilteringPlatform;
using Foundation.Firewall.Rules;
using Foundation.Vpn.Firewall;

namespace Foundation.Firewall
{
    /// <summary>
    /// The firewall modules.
    /// </summary>
    /// <seealso cref="Foundation.Composition.ICompositionModule" />
    public sealed class FirewallModule : ICompositionModule
    {
        /// <summary>
        /// Registers the specified registrar.
        /// </summary>
        /// <param name="registrar">The registrar.</param>
        /// <exception cref="System.ArgumentNullException">registrar</exception>
        public void Register(ICompositionRegistrar registrar)
        {
            // Fails fast with ArgumentNullException before anything is registered, so a null
            // registrar never leaves a partial registration behind.
            Check.NotNull(registrar, nameof(registrar));

            // One singleton instance serves both factory interfaces, so filtering and binding rule
            // builders come from the same factory object.
            registrar.RegisterSingleton(new[]
                {
                    typeof(IFilteringRuleBuilderFactory),
                    typeof(IBindingRuleBuilderFactory)
                }, typeof(DefaultRuleBuilderFactory));

            // Public and internal event interfaces map to one mediator instance, so events raised
            // through the internal interface reach subscribers of the public one.
            registrar.RegisterSingleton(new[]
                {
                    typeof(IFilteringThreadEvents),
                    typeof(IFilteringThreadEventsInternal)
                }, typeof(FilteringThreadEventsMediator));

            registrar.RegisterSingleton(new[]
                {
                    typeof(ITcpEvents),
                    typeof(ITcpEventsInternal)
                }, typeof(TcpEventsMediator));

            registrar.RegisterSingleton(new[]
                {
                    typeof(IUdpEvents),
                    typeof(IUdpEventsInternal)
                }, typeof(UdpEventsMediator));

            registrar.RegisterSingleton(new[]
                {
                    typeof(IIPEvents),
                    typeof(IIPEventsInternal)
                }, typeof(IPEventsMediator));

            // The context is registered like the mediators, so modules and internal callers share
            // a single context instance.
            registrar.RegisterSingleton(new[]
                {
                    typeof(IFirewallModuleContext),
                    typeof(IFirewallModuleContextInternal)
                }, typeof(DefaultFirewallModuleContext));

            // The firewall joins the module scope service collection as well as being registered
            // as IFirewall below; both registrations name the same concrete type.
            registrar.AppendToSingletonCollection<IModuleScopeService>(typeof(global::Foundation.Firewall.Firewall));
            registrar.RegisterSingleton<IFirewall, global::Foundation.Firewall.Firewall>();

            // A consumer that discards rules is always appended, so each consumer collection has
            // at least one entry even when no other consumer is registered.
            registrar.AppendToSingletonCollection<IFilteringRuleConsumer, UnusedRuleConsumer>();
            registrar.AppendToSingletonCollection<IBindingRuleConsumer, UnusedRuleConsumer>();

            // The filtering rules go to the Windows Filtering Platform.
            registrar.RegisterSingleton<WindowsFilteringPlatformService, WindowsFilteringPlatformService>();
            registrar.AppendToSingletonCollection<IFilteringRuleConsumer, WindowsFilteringPlatformRuleConsumer>();

            // Appended so the module collection is never empty; this module adds no rules.
            registrar.AppendToSingletonCollection<IFirewallModule, DefaultFirewallModule>();

            // The modules' settings: the public interface for the firewall's settings, the internal
            // one for the modules that follow their changes.
            registrar.RegisterSingleton(new[]
                {
                    typeof(IKillSwitchFirewallModuleProperties),
                    typeof(IKillSwitchFirewallModulePropertiesInternal)
                }, typeof(DefaultKillSwitchFirewallModuleProperties));
            registrar.RegisterSingleton(new[]
                {
                    typeof(IPreventIPLeakFirewallModuleProperties),
                    typeof(IPreventIPLeakFirewallModulePropertiesInternal)
                }, typeof(DefaultPreventIPLeakFirewallModuleProperties));
            registrar.RegisterSingleton(new[]
                {
                    typeof(IBypassProcessesFirewallModuleProperties),
                    typeof(IBypassProcessesFirewallModulePropertiesInternal)
                }, typeof(DefaultBypassProcessesFirewallModuleProperties));
            registrar.AppendToSingletonCollection<IFirewallModule, PreventIPLeakFirewallModule>();
            registrar.AppendToSingletonCollection<IFirewallModule, KillSwitchFirewallModule>();
            registrar.AppendToSingletonCollection<IFirewallModule, BypassProcessesFirewallModule>();
            // The domain bypass module joins here once its settings, routing and DNS services
            // (IBypassDomainsSettings, IBypassDomainRoutingService, IDnsPacketParser, IDnsCacheService)
            // are registered.
        }

        /// <summary>
        /// The unused rule consumer.
        /// </summary>
        /// <seealso cref="Foundation.Firewall.Rules.IFilteringRuleConsumer" />
        /// <seealso cref="Foundation.Firewall.Rules.IBindingRuleConsumer" />
        private sealed class UnusedRuleConsumer : IFilteringRuleConsumer, IBindingRuleConsumer
        {
            /// <summary>
            /// Ignores the specified filtering rules.
            /// </summary>
            /// <param name="e">The filtering rules.</param>
            public void Consume(IEnumerable<FilteringRule> e)
            {
            }

            /// <summary>
            /// Ignores the specified binding rules.
            /// </summary>
            /// <param name="e">The binding rules.</param>
            public void Consume(IEnumerable<BindingRule> e)
            {
            }

            /// <summary>
            /// Explicit implementations keep the two Clear methods apart, since both interfaces
            /// declare one with the same signature.
            /// </summary>
            void IBindingRuleConsumer.Clear()
            {
            }

            void IFilteringRuleConsumer.Clear()
            {
            }
        }

        /// <summary>
        /// The default firewall module.
        /// </summary>
        /// <seealso cref="Foundation.Firewall.Modules.IFirewallModule" />
        private sealed class DefaultFirewallModule : IFirewallModule
        {
            /// <summary>
            /// Never assigned, so Priority is the default value of FirewallModulePriority.
            /// </summary>
            private readonly FirewallModulePriority priority;
            private readonly IReadOnlyCollection<FilteringRule> filteringRules;
            private readonly IReadOnlyCollection<BindingRule> bindingRules;

            /// <summary>
            /// Initializes a new instance of the <see cref="DefaultFirewallModule" /> class.
            /// </summary>
            public DefaultFirewallModule()
            {
                // Empty collections rather than null, so callers can enumerate the rules without
                // null checks.
                this.filteringRules = ArrayExtensions.EmptyReadOnlyCollection<FilteringRule>();
                this.bindingRules = ArrayExtensions.EmptyReadOnlyCollection<BindingRule>();
            }

            /// <summary>
            /// Gets the priority.
            /// </summary>
            /// <value>The priority.</value>
            public FirewallModulePriority Priority => this.priority;

            /// <summary>
            /// Gets the filtering rules.
            /// </summary>
            /// <value>The filtering rules.</value>
            public IReadOnlyCollection<FilteringRule> FilteringRules => this.filteringRules;

            /// <summary>
            /// Gets the binding rules.
            /// </summary>
            /// <value>The binding rules.</value>
            public IReadOnlyCollection<BindingRule> BindingRules => this.bindingRules;


            /// <summary>
            /// Intializes this instance.
            /// </summary>
            /// <param name="e">The <see cref="IFirewallModuleContext" /> instance containing the event data.</param>
            public void Initialize(IFirewallModuleContext e)
            {
            }

            /// <summary>
            /// Cleanup this instance.
            /// </summary>
            public void Cleanup()
            {
            }
        }
    }
}
