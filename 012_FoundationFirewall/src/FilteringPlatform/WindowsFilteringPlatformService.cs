/*
 * Keeps one lazily built Windows Filtering Platform session and sub-layer, and adds filters to it
 * under a single lock. The first SetFilters call opens the session, registers the provider and
 * adds the sub-layer. Each filter is then added, and any filter whose add fails is logged and
 * skipped. DeleteFilteringRules disposes the session and clears both cached objects, so the next
 * SetFilters builds them again.
 */
namespace Foundation.Firewall.FilteringPlatform
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Foundation.Annotations;
    using Foundation.Interop.Wfp;
    using NLog;
    using Foundation.Vpn.Sdk;

    internal sealed class WindowsFilteringPlatformService : IDisposable
    {
        private static readonly ILogger Logger;
        /// <summary>
        /// Fixed keys, so the provider and sub-layer registered by EnsureInitialized have the same
        /// identity on every run.
        /// </summary>
        private static readonly Guid ProviderKey;
        private static readonly Guid SubLayerKey;
        private readonly IProductInstance _product;
        private readonly object _sync;
        private Session _session;
        private SubLayer _subLayer;

        static WindowsFilteringPlatformService()
        {
            Logger = LogManager.GetCurrentClassLogger();
            ProviderKey = Guid.Parse("FA07E75D-5C1D-4286-9CC3-ED25147ABADE");
            SubLayerKey = Guid.Parse("2EB46E76-5AE0-4674-BFC3-CEA00B900360");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WindowsFilteringPlatformService([NotNull] IProductInstance product)
        {
            Check.NotNull(product, nameof(product));
            _product = product;
            // No filtering objects are created here; the session is opened lazily on the first
            // SetFilters call.
            _sync = new object();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteFilteringRules()
        {
            Logger.Trace("DeleteFilteringRules()");
            lock (_sync)
            {
                // The null-conditional call means that calling this before any SetFilters, or
                // twice in a row, disposes nothing.
                _session?.Dispose();
                _session = null;
                // Clearing both fields makes the next EnsureInitialized build a new session,
                // provider and sub-layer.
                _subLayer = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFilters([NotNull] IEnumerable<Filter> filters)
        {
            Logger.Trace("SetFilters");
            lock (_sync)
            {
                // Only the sub-layer is needed to add filters, so the session element of the tuple
                // is discarded.
                var (_, subLayer) = EnsureInitialized();
                foreach (var filter in filters)
                {
                    // A filter whose add throws either of these exception types is logged and
                    // skipped, so the remaining filters are still added; any other exception
                    // leaves the loop and the lock.
                    try
                    {
                        subLayer.AddFilter(filter);
                    }
                    catch (Win32Exception exception)
                    {
                        Logger.Error(exception, "{0}, {1}.", "SetFilters", filter.Name);
                    }
                    catch (COMException exception)
                    {
                        Logger.Error(exception, "{0}, {1}.", "SetFilters", filter.Name);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            lock (_sync)
            {
                _session?.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private (Session Session, SubLayer SubLayer) EnsureInitialized()
        {
            // The cached pair is reused only when both fields are set; otherwise the whole setup
            // runs again.
            if (_session is not null && _subLayer is not null)
                return (_session, _subLayer);

            // For a canonical name of foundation and process id 4312, this gives WFP Management
            // Interface Session (foundation/4312).
            var displayName = string.Format(
                CultureInfo.InvariantCulture,
                "WFP Management Interface Session ({0}/{1})",
                _product.PrimaryCanonicalName,
                Process.GetCurrentProcess().Id);

            var session = new Session
            {
                Name = displayName,
                Description = displayName
            };
            session.Open(true);

            var providerDisplayName = _product.DisplayName;

            var provider = new WfpProvider
            {
                Name = providerDisplayName + " WFP Management Interface",
                Description = providerDisplayName + " WFP Management Interface Provider: manages Windows Filtering Platform objects.",
                Key = ProviderKey
            };
            session.RegisterProvider(provider);

            var subLayer = new SubLayer
            {
                Name = providerDisplayName + " WFP Management Interface",
                Description = providerDisplayName + " WFP Management Interface Sub-Layer: contains the registered WFP objects.",
                Key = SubLayerKey,
                Weight = 65535
            };
            provider.AddSubLayer(subLayer);
            // The fields are assigned only after every step above succeeds, so an exception leaves
            // the cache empty and the next call starts over.
            _session = session;
            _subLayer = subLayer;
            return (session, subLayer);
        }
    }
}
