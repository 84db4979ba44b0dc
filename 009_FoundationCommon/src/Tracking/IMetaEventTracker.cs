using System.Threading.Tasks;

namespace Foundation.Common.Tracking
{
    /// <summary>
    /// Tracks declarative events.
    /// </summary>
    public interface IMetaEventTracker
    {
        void Track<TEvent>(TEvent metaEvent)
            where TEvent : class, IMetaEvent<TEvent>;

        Task TrackAsync<TEvent>(TEvent metaEvent)
            where TEvent : class, IMetaEvent<TEvent>;
    }
}
