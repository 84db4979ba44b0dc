/*
 * Holds three fixed timestamps about a privacy policy update. Code outside the assembly can't
 * construct it, and Default sets all three to DateTimeOffset.MinValue to mean "not set".
 */
using System;

namespace Velbelor.Windows.Services.PrivacyPolicyUpdate
{
	public sealed class PrivacyPolicyUpdateInfo
	{
		internal PrivacyPolicyUpdateInfo(DateTimeOffset enableDate, DateTimeOffset effectiveDate, DateTimeOffset lastShownDate)
		{
			this.EnableDate = enableDate;
			this.EffectiveDate = effectiveDate;
			this.LastShownDate = lastShownDate;
		}

		public DateTimeOffset EnableDate { get; }
		public DateTimeOffset EffectiveDate { get; }
		public DateTimeOffset LastShownDate { get; }

		public static readonly PrivacyPolicyUpdateInfo Default = new PrivacyPolicyUpdateInfo(DateTimeOffset.MinValue, DateTimeOffset.MinValue, DateTimeOffset.MinValue);
	}
}
