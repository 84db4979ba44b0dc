/*
 * Fetches one typed configuration entity from a named section of service discovery data, both on
 * request and when new sections are pushed. QueryConfigurationAsync asks the discovery source for
 * the section under SectionKey for a location, falls back to the copy embedded for that location,
 * and deserializes the section into TEntity. If any of that fails with a
 * ServiceDiscoveryException, it returns DefaultConfiguration instead. Separately, Initialize
 * subscribes to SectionsArrivedEvent so that pushed sections with a matching key raise
 * ConfigurationChanged, and Dispose releases that subscription. Subclasses supply only the key and
 * the default.
 */
using System;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;

using NLog;

using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Events;
using Foundation.Common.Tracking;
using Foundation.Vpn.Common;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServiceDiscovery.Internal.Embedded;
using Foundation.Vpn.ServiceDiscovery.Util;

namespace Foundation.Vpn.ServiceDiscovery
{
    abstract class ServiceConfigurationDiscoverer<TEntity> : IServiceConfigurationDiscoverer<TEntity>, IServiceControls, IDisposable
    {
        /// <summary>
        /// Returned by QueryConfigurationAsync in place of a discovered value whenever lookup or
        /// deserialization throws ServiceDiscoveryException.
        /// </summary>
        public abstract TEntity DefaultConfiguration { get; }
        /// <summary>
        /// Selects this discoverer's section for the remote query and for the embedded fallback,
        /// and filters pushed sections.
        /// </summary>
        protected abstract string SectionKey { get; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected ServiceConfigurationDiscoverer(IServiceDiscoverySource serviceDiscoverySource,
            IEventBus eventBus)
        {
            Check.NotNull(serviceDiscoverySource, nameof(serviceDiscoverySource));
            Check.NotNull(eventBus, nameof(eventBus));

            this.serviceDiscoverySource = serviceDiscoverySource;
            this.eventBus = eventBus;
            // The logger is named after the runtime type, so each subclass logs under its own type
            // name rather than the base class name.
            logger = LogManager.GetLogger(GetType().ToString());
        }

        /// <summary>
        /// Raised only after Initialize, once for each pushed section whose key matches;
        /// QueryConfigurationAsync never raises it.
        /// </summary>
        public event EventHandler<ValueEventArgs<TEntity>> ConfigurationChanged;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<TEntity> QueryConfigurationAsync(VpnLocation location,
            CancellationToken cancellationToken)
        {
            logger.Trace(nameof(QueryConfigurationAsync));

            Check.NotNull(location, nameof(location));

            try
            {
                // A null section here means neither the remote source nor the embedded data had
                // the key; ExtractEntity turns that into a ServiceDiscoveryException, which the
                // catch below handles.
                var section = await QueryDeployedSectionAsync(location, cancellationToken).ConfigureAwait(false);
                var value = ExtractEntity(section);
                return value;
            }
            catch (ServiceDiscoveryException ex)
            {
                // Only ServiceDiscoveryException is absorbed, so cancellation or any other
                // exception still propagates to the caller.
                logger.Error(ex, "Failed to query configuration for '{0}'. Use default value instead",
                    SectionKey);

                var value = DefaultConfiguration;
                return value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Initialize()
        {
            // Until this runs, pushed sections are ignored; calling Dispose beforehand does
            // nothing because the subscription is null-checked.
            sectionsArrivedEventSubscription =
                eventBus.Subscribe<SectionsArrivedEvent>(HandleSectionsArrivedEvent);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                sectionsArrivedEventSubscription?.Dispose();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async Task<Section> QueryDeployedSectionAsync(VpnLocation location,
            CancellationToken cancellationToken)
        {
            try
            {
                var metadata = SectionMetadata.Create(SectionKey);
                var sections = await serviceDiscoverySource
                    .QuerySections(location, ImmutableList.Create(metadata), cancellationToken)
                    .ConfigureAwait(false);

                // When the response lacks the key, the section embedded for the location is used
                // instead, and that may also be null.
                var section = sections.Find(SectionKey) ??
                              location.GetEmbeddedSection(SectionKey);

                return section;
            }
            catch (ServiceDiscoveryException ex)
            {
                logger.Error(ex, "Failed to query deployed section '{0}'", SectionKey);

                // A failed remote query is logged and falls back to the embedded section rather
                // than failing the whole lookup.
                var section = location.GetEmbeddedSection(SectionKey);
                return section;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private TEntity ExtractEntity(Section section)
        {
            if (section == null)
                throw new ServiceDiscoveryException("Failed to find section for " + SectionKey);

            try
            {
                return section.ExtractValue<TEntity>();
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                // Serialization errors are rewrapped as ServiceDiscoveryException with the section
                // text in the message, so callers handle one exception type.
                var msg = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to extract value for sectionm '{0}'. Error was {1}; section content was {2}",
                    SectionKey, ex.Message, section);
                throw new ServiceDiscoveryException(msg, ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleSectionsArrivedEvent(SectionsArrivedEvent evt)
        {
            logger.Trace(nameof(HandleSectionsArrivedEvent));

            Check.NotNull(evt, nameof(evt));

            if (evt.Sections.Length == 0)
                return;

            foreach (var section in evt.Sections)
            {
                // Sections without a value are skipped rather than passed to ExtractEntity.
                if (!section.HasValue)
                    continue;

                if (section.Metadata.Key != SectionKey)
                    continue;

                // Extraction errors are not caught in this handler, unlike in
                // QueryConfigurationAsync, so no default is substituted for a pushed section.
                var entity = ExtractEntity(section);
                ConfigurationChanged?.Invoke(this, new ValueEventArgs<TEntity>(entity));
            }
        }

        readonly IServiceDiscoverySource serviceDiscoverySource;
        readonly IEventBus eventBus;
        readonly ILogger logger;
        IDisposable sectionsArrivedEventSubscription;
    }
}
