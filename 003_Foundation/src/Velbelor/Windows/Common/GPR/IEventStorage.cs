namespace Velbelor.Windows.Common.GPR
{
    /// <summary>
    /// Represents the standard event storage protocol that represents
    /// a fixed sized in-memory or out-of-memory (e.g. database) storage data structure
    /// which obeys FIFO (forward) schema when pushing data into
    /// and FIFS (backward) schema when peeking and popping data out
    /// </summary>
    public interface IEventStorage
    {
        /// <summary>
        /// Holds the maximum capacity to which storage may grow before
        /// it starts dropping events
        /// </summary>
        int MaxEventsToStore { get; set; }

        /// <summary>
        /// Gets the first event in the queue without removing it
        /// </summary>
        /// <returns>Returns null if queue is empty</returns>
        GprEvent PeekEvent();

        /// <summary>
        /// Gets the first event in the queue removing it
        /// </summary>
        /// <returns>Returns null if queue is empty</returns>
        GprEvent PopEvent();

        /// <summary>
        /// Inserts the given GPR event into the queue
        /// </summary>
        /// <param name="gprEvent">The event to store</param>
        void PushEvent(GprEvent gprEvent);

        /// <summary>
        /// Returns the number of events which are currently stored
        /// </summary>
        /// <returns>The number of stored events</returns>
        int GetStoredEventsCount();
    }
}
