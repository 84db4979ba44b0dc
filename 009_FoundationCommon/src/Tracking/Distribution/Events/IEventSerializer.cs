namespace Foundation.Common.Tracking.Distribution.Events
{
    /// <summary>
    /// Gives the bytes an event is stored and sent as.
    /// </summary>
    public interface IEventSerializer
    {
        byte[] SerializeEvent(TrackMetadata metadata);
    }
}
