using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Tracking.Declarative;
using Foundation.Extensions;

namespace Foundation.Common.Tracking
{
    /// <summary>
    /// Tracks a declarative event through the <see cref="IEventTracker"/>: under the name of its
    /// <see cref="EventMetadataAttribute"/>, with its properties in snake case (a property's
    /// metadata name as given).
    /// </summary>
    public sealed class MetaEventTracker : IMetaEventTracker
    {
        private readonly IEventTracker eventTracker;

        public MetaEventTracker(IEventTracker eventTracker)
        {
            this.eventTracker = Check.NotNull(eventTracker, nameof(eventTracker));
        }

        public void Track<TEvent>(TEvent metaEvent)
            where TEvent : class, IMetaEvent<TEvent>
        {
            Check.NotNull(metaEvent, nameof(metaEvent));

            EventMetadataAttribute metadata = typeof(TEvent).GetCustomAttribute<EventMetadataAttribute>()
                ?? throw new System.ArgumentException($"{typeof(TEvent)} has no event metadata.", nameof(metaEvent));
            IDictionary<string, object> properties = DataContract.ToPropertyBag(metaEvent, StringExtensions.ToSnakeCase);

            this.eventTracker.Track(metadata.Name, new Dictionary<string, object>(properties));
        }

        public Task TrackAsync<TEvent>(TEvent metaEvent)
            where TEvent : class, IMetaEvent<TEvent>
            => Task.Run(() => this.Track(metaEvent));
    }
}
