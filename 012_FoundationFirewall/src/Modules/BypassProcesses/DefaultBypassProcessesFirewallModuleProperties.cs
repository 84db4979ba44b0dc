/*
 * Holds the settings for the bypass-processes firewall module and raises events when they change.
 * Quirk values can override what each getter returns. "ForceEnabled" overrides Enabled, and
 * "ExtraBypassProcesses" replaces the stored list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Debugging;

namespace Foundation.Firewall.Modules.BypassProcesses
{
	internal sealed class DefaultBypassProcessesFirewallModuleProperties : IBypassProcessesFirewallModulePropertiesInternal
	{
		readonly static QuirkContainer ModuleQuirks = Quirks.Instance["Firewall.Modules.BypassProcesses"];

		bool _enabled;
		IReadOnlyCollection<string> _bypassProcesses;


		public DefaultBypassProcessesFirewallModuleProperties()
		{
			_bypassProcesses = new string[0];
		}


		public event ValueEventHandler<bool> EnabledChanged;
		public event ValueEventHandler<IReadOnlyCollection<string>> BypassProcessesChanged;

		public bool Enabled
		{
			// A ForceEnabled quirk value takes precedence, and the stored flag is used only when
			// that quirk has no value.
			get { return (bool)(ModuleQuirks.Get<Bool>("ForceEnabled").Value ?? (Bool)_enabled); }
			set
			{
				// Compares against the stored flag, not the quirk-overridden value the getter
				// returns.
				if (_enabled == value)
					return;

				_enabled = value;
				EnabledChanged.SafeEmit(this, value);
			}
		}
		public IReadOnlyCollection<string> BypassProcesses
		{
			get { return ModuleQuirks.Get<IReadOnlyCollection<string>>("ExtraBypassProcesses").Value ?? _bypassProcesses; }
			set
			{
				Check.NotNull(value, nameof(value));
				// Order-sensitive comparison: the same names in a different order count as a
				// change and raise the event.
				if (ReferenceEquals(_bypassProcesses, value) || _bypassProcesses.SequenceEqual(value))
					return;

				_bypassProcesses = value;
				BypassProcessesChanged.SafeEmit(this, value);
			}
		}
	}
}
