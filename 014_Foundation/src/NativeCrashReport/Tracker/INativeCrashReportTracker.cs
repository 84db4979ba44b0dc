using System.Threading.Tasks;

namespace Foundation.NativeCrashReport.Tracker
{
    /// <summary>Common interface of crash report trackers.</summary>
    public interface INativeCrashReportTracker
    {
        /// <summary>Starts the tracker.</summary>
        Task Start();
    }
}
