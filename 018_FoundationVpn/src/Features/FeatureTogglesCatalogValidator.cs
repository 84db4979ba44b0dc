/*
 * Checks all declared feature toggles when the module starts and stops initialization if any check
 * fails. Toggles from every catalog are gathered into one list, and each validator sees that whole
 * list. The failure messages of all failing validators are joined into a single
 * InvalidOperationException, so one run reports every problem rather than only the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Features.Toggling;
using Foundation.Extensions;
using Foundation.Composition;
using Foundation.Vpn.Sdk;

namespace Foundation.Vpn.Features
{
    internal sealed class FeatureTogglesCatalogValidator : IModuleScopeService
    {
        private readonly IEnumerable<IFeatureToggleCatalog> _featureToggleCatalogs;
        private readonly IEnumerable<IFeatureToggleValidator> _validators;

        public FeatureTogglesCatalogValidator(
            [NotNull] IEnumerable<IFeatureToggleCatalog> featureToggleCatalogs,
            [NotNull] IEnumerable<IFeatureToggleValidator> validators)
        {
            _featureToggleCatalogs = featureToggleCatalogs;
            _validators = validators;
        }

        public void Initialize()
        {
            var messageBuilder = new StringBuilder();

            // The list is materialized once, so every validator receives the same list instead of
            // enumerating the catalogs again.
            IReadOnlyList<IFeatureToggle> featureToggles = _featureToggleCatalogs.SelectMany(catalog => catalog.GetFeatureToggles()).ToReadOnlyList();
            foreach (IFeatureToggleValidator validator in _validators)
            {
                if (!validator.Validate(featureToggles, out string message))
                {
                    // Adds one line per failing validator. Even an empty message adds a line
                    // break, which keeps Length above zero, so the failure still throws.
                    messageBuilder.AppendLine(message);
                }
            }

            if (messageBuilder.Length > 0)
            {
                throw new InvalidOperationException(messageBuilder.ToString());
            }
        }
    }
}
