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
    /// <see cref="EventMetadataAttribute"/> (or, without one, its interface name without the leading
    /// 'I' in snake case), with its properties in snake case (a property's metadata name as given).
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

            string name = typeof(TEvent).GetCustomAttribute<EventMetadataAttribute>()?.Name
                ?? StringExtensions.ToSnakeCase(typeof(TEvent).Name, 1);
            IDictionary<string, object> properties = DataContract.ToPropertyBag(metaEvent, StringExtensions.ToSnakeCase);

            this.eventTracker.Track(name, new Dictionary<string, object>(properties));
        }

        public Task TrackAsync<TEvent>(TEvent metaEvent)
            where TEvent : class, IMetaEvent<TEvent>
            => Task.Run(() => this.Track(metaEvent));
    }
}
