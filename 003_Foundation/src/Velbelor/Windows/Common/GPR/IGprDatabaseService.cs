namespace Velbelor.Windows.Common.GPR
{
    /// <summary>
    /// Represents the database service which has a special methods to store GPR events
    /// </summary>
    public interface IGprDatabaseService
    {
        /// <summary>
        /// Stores the given event in the database
        /// </summary>
        /// <param name="ev">The <see cref="GprEvent"/> to store in the database</param>
        void InsertEvent(GprEvent ev);

        /// <summary>
        /// Returns the eldest event from the database
        /// </summary>
        /// <returns>The oldest <see cref="GprEvent"/> found in the database</returns>
        GprEvent GetOldestEvent();

        /// <summary>
        /// Removes the eldest event from the database
        /// </summary>
        void RemoveOldestEvent();

        /// <summary>
        /// Returns the number of events stored in the database
        /// </summary>
        /// <returns>The number of stored events</returns>
        int GetEventsCount();

        /// <summary>
        /// Removes the given amount of events from the head
        /// </summary>
        /// <param name="eventsToKeep">The number of older entries we wish to keep</param>
        void DropOldEvents(int eventsToKeep);
    }
}
