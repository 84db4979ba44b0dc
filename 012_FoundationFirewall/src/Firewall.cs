using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;
using Foundation.Composition;
using Foundation.Firewall.Modules;
using Foundation.Firewall.Modules.BypassProcesses;
using Foundation.Firewall.Modules.KillSwitch;
using Foundation.Firewall.Modules.PreventIPLeak;
using Foundation.Firewall.Rules;
using Foundation.Vpn.Firewall;
using NLog;

namespace Foundation.Firewall
{
	/// <summary>
	/// Runs the firewall modules and hands their rules, those of higher priority first, to the rule
	/// consumers each time a module updates them. Its settings are those of the modules.
	/// </summary>
	internal sealed class Firewall : IFirewall, IModuleScopeService, IDisposable
	{
		private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

		private readonly IFirewallModule[] mModules;
		private readonly IFirewallModuleContextInternal mContext;
		private readonly IFilteringRuleConsumer[] mFilteringRuleConsumers;
		private readonly IBindingRuleConsumer[] mBindingRuleConsumers;
		private readonly IKillSwitchFirewallModuleProperties mKillSwitch;
		private readonly IPreventIPLeakFirewallModuleProperties mPreventIPLeak;
		private readonly IBypassProcessesFirewallModuleProperties mBypassProcesses;
		private readonly object mSync = new object();
		private bool mInitialized;

		public Firewall(IEnumerable<IFirewallModule> modules, IFirewallModuleContextInternal context, IEnumerable<IFilteringRuleConsumer> filteringRuleConsumers, IEnumerable<IBindingRuleConsumer> bindingRuleConsumers, IKillSwitchFirewallModuleProperties killSwitch, IPreventIPLeakFirewallModuleProperties preventIPLeak, IBypassProcessesFirewallModuleProperties bypassProcesses)
		{
			// A stable sort: modules of the same priority keep their registration order.
			mModules = Check.NotNull(modules, nameof(modules)).OrderByDescending(m => m.Priority).ToArray();
			mContext = Check.NotNull(context, nameof(context));
			mFilteringRuleConsumers = Check.NotNull(filteringRuleConsumers, nameof(filteringRuleConsumers)).ToArray();
			mBindingRuleConsumers = Check.NotNull(bindingRuleConsumers, nameof(bindingRuleConsumers)).ToArray();
			mKillSwitch = Check.NotNull(killSwitch, nameof(killSwitch));
			mPreventIPLeak = Check.NotNull(preventIPLeak, nameof(preventIPLeak));
			mBypassProcesses = Check.NotNull(bypassProcesses, nameof(bypassProcesses));
		}

		public bool PreventIpLeak
		{
			get => mPreventIPLeak.Enabled;
			set => mPreventIPLeak.Enabled = value;
		}

		public bool KillSwitch
		{
			get => mKillSwitch.Enabled;
			set => mKillSwitch.Enabled = value;
		}

		public IReadOnlyCollection<string> BypassProcesses
		{
			get => mBypassProcesses.BypassProcesses;
			set => mBypassProcesses.BypassProcesses = value;
		}

		public bool IsEnabled => mInitialized;

		public void Initialize()
		{
			lock (mSync)
			{
				if (mInitialized)
					return;

				_log.Trace("Initialize: {0} modules", mModules.Length);
				mContext.RulesChanged += OnRulesChanged;
				// Rules a module sets while the others are still initializing go out once, below.
				foreach (var module in mModules)
					module.Initialize(mContext);
				mInitialized = true;
				ApplyRules();
			}
		}

		public void Dispose()
		{
			lock (mSync)
			{
				if (!mInitialized)
					return;

				mInitialized = false;
				mContext.RulesChanged -= OnRulesChanged;
				foreach (var module in mModules)
					module.Cleanup();
				foreach (var consumer in mFilteringRuleConsumers)
					consumer.Clear();
				foreach (var consumer in mBindingRuleConsumers)
					consumer.Clear();
			}
		}

		private void OnRulesChanged(object sender, EventArgs e)
		{
			lock (mSync)
			{
				if (mInitialized)
					ApplyRules();
			}
		}

		private void ApplyRules()
		{
			var filteringRules = mModules.SelectMany(m => m.FilteringRules).ToArray();
			var bindingRules = mModules.SelectMany(m => m.BindingRules).ToArray();
			_log.Debug("ApplyRules: {0} filtering, {1} binding", filteringRules.Length, bindingRules.Length);
			foreach (var consumer in mFilteringRuleConsumers)
				consumer.Consume(filteringRules);
			foreach (var consumer in mBindingRuleConsumers)
				consumer.Consume(bindingRules);
		}
	}
}
