using System;
using System.Collections.Generic;
using Foundation.Firewall.Context;
using Foundation.Firewall.Events;
using Foundation.Firewall.Rules;

namespace Foundation.Firewall.Modules
{
	/// <summary>
	/// The rules of modules of higher priority come first, ahead of those of lower priority.
	/// </summary>
	public enum FirewallModulePriority
	{
		Default,
		Feature,
		Highest
	}

	/// <summary>
	/// A part of the firewall that turns its settings and events into rules.
	/// </summary>
	public interface IFirewallModule
	{
		FirewallModulePriority Priority { get; }

		IReadOnlyCollection<FilteringRule> FilteringRules { get; }

		IReadOnlyCollection<BindingRule> BindingRules { get; }

		void Initialize(IFirewallModuleContext e);

		void Cleanup();
	}

	/// <summary>
	/// What the firewall gives its modules: rule builders, traffic events, and the call that
	/// applies their current rules.
	/// </summary>
	public interface IFirewallModuleContext
	{
		IUdpEvents UdpEvents { get; }

		FilteringRuleBuilder CreateFilteringRule(string name);

		BindingRuleBuilder CreateBindingRule();

		void UpdateRules();
	}

	internal interface IFirewallModuleContextInternal : IFirewallModuleContext
	{
		/// <summary>
		/// Raised by UpdateRules; the firewall then hands all modules' rules to the consumers.
		/// </summary>
		event EventHandler RulesChanged;
	}

	internal sealed class DefaultFirewallModuleContext : IFirewallModuleContextInternal
	{
		private readonly IFilteringRuleBuilderFactory mFilteringRuleBuilderFactory;
		private readonly IBindingRuleBuilderFactory mBindingRuleBuilderFactory;

		public DefaultFirewallModuleContext(IFilteringRuleBuilderFactory filteringRuleBuilderFactory, IBindingRuleBuilderFactory bindingRuleBuilderFactory, IUdpEvents udpEvents)
		{
			mFilteringRuleBuilderFactory = filteringRuleBuilderFactory;
			mBindingRuleBuilderFactory = bindingRuleBuilderFactory;
			UdpEvents = udpEvents;
		}

		public event EventHandler RulesChanged;

		public IUdpEvents UdpEvents { get; }

		public FilteringRuleBuilder CreateFilteringRule(string name) => mFilteringRuleBuilderFactory.CreateFilteringRule(name);

		public BindingRuleBuilder CreateBindingRule() => mBindingRuleBuilderFactory.CreateBindingRule();

		public void UpdateRules() => RulesChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Keeps a module's current rules and its context; a module sets its rules and then calls
	/// Context.UpdateRules.
	/// </summary>
	public abstract class FirewallModuleBase : IFirewallModule
	{
		public abstract FirewallModulePriority Priority { get; }

		public IReadOnlyCollection<FilteringRule> FilteringRules { get; protected set; } = new FilteringRule[0];

		public IReadOnlyCollection<BindingRule> BindingRules { get; protected set; } = new BindingRule[0];

		protected IFirewallModuleContext Context { get; private set; }

		public void Initialize(IFirewallModuleContext e)
		{
			Context = e;
			OnInitialize();
		}

		public void Cleanup() => OnCleanup();

		protected abstract void OnInitialize();

		protected abstract void OnCleanup();
	}
}
