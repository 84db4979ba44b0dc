/*
 * Holds the three dates of a privacy policy update: when it is enabled, when it takes effect and
 * when it was last shown. The values cannot change after construction, and only this assembly can
 * create new instances because the constructor is internal.
 */
using System;

namespace Velbelor.Windows.Services.PrivacyPolicyUpdate
{
    public sealed class PrivacyPolicyUpdateInfo
    {
        /// <summary>
        /// Shared instance whose three dates are all DateTimeOffset.MinValue.
        /// </summary>
        public static readonly PrivacyPolicyUpdateInfo Default = new PrivacyPolicyUpdateInfo(
            DateTimeOffset.MinValue,
            DateTimeOffset.MinValue,
            DateTimeOffset.MinValue
        );

        private readonly DateTimeOffset _enableDate;
        private readonly DateTimeOffset _effectiveDate;
        private readonly DateTimeOffset _lastShownDate;

        internal PrivacyPolicyUpdateInfo(DateTimeOffset enableDate, DateTimeOffset effectiveDate, DateTimeOffset lastShownDate)
        {
            _enableDate = enableDate;
            _effectiveDate = effectiveDate;
            _lastShownDate = lastShownDate;
        }

        public DateTimeOffset EnableDate => _enableDate;

        public DateTimeOffset EffectiveDate => _effectiveDate;

        public DateTimeOffset LastShownDate => _lastShownDate;
    }
}
