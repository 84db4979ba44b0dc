using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velbelor.Windows.Common.GPR
{
    /// <summary>
    /// En event tracker provides the general interface for GPR interaction
    /// </summary>
    public interface IEventTracker
    {
        /// <summary>
        /// Could be set to true if VPN service can not connect to the cloud by the proper reason
        /// i.e. the application host is restricted in accessing the web without preset proxy credentials
        /// </summary>
        bool DropNotSentEvents { get; set; }

        /// <summary>
        /// The GPR service provides the method for invalid events storage checking 
        /// </summary>
        int CheckStorageInterval { get; set; }

        /// <summary>
        /// Submit an event having the given name and payload to the GPR
        /// </summary>
        /// <param name="eventName">The name of the event which going to be save in the GPR</param>
        /// <param name="payload">The payload of the event to be submitted</param>
        void Track(string eventName, IDictionary<string, object> payload);

        /// <summary>
        /// Atomically submit an event having the given name and payload to the GPR
        /// Useful for sending the events in the background
        /// </summary>
        /// <param name="eventName">The name of the event which going to be save in the GPR</param>
        /// <param name="payload">The payload of the event to be submitted</param>
        /// <returns>A task that keeps the progress of this operation</returns>
        Task TrackAsync(string eventName, IDictionary<string, object> payload);
    }
}
