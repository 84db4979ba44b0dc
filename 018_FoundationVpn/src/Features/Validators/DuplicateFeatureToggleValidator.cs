/*
 * Reports every feature key that appears on more than one toggle, writing one message line per
 * repeat. The toggles count as valid only when no line was written.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Foundation.Annotations;
using Foundation.Common.Features.Toggling;

namespace Foundation.Vpn.Features.Validators
{
    /// <summary>
    ///     Validates that a given enumeration of toggles does not contain  a duplicate entries per feature.
    /// </summary>
    internal sealed class DuplicateFeatureToggleValidator : IFeatureToggleValidator
    {
        #region IFeatureToggleValidator

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Validate(IEnumerable<IFeatureToggle> toggles, out string details)
        {
            Check.NotNull(toggles, nameof(toggles));

            var detailsBuilder = new StringBuilder();
            var seenTogglesCache = new HashSet<FeatureKey>();
            foreach (var toggle in toggles)
            {
                // Add returns false for a key already seen, so a key on three toggles yields two
                // lines.
                if (!seenTogglesCache.Add(toggle.FeatureKey))
                {
                    detailsBuilder.AppendLine($"There are duplicate entries for the feature '{toggle.FeatureKey}'.");
                }
            }

            details = detailsBuilder.ToString();
            // An empty input gives empty details and a true result.
            return details.Length == 0;
        }

        #endregion
    }
}
