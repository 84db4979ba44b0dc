using System.Collections.Generic;
using System.IO.Abstractions;
using System.Threading.Tasks;
using Sentry.Model;

namespace Sentry
{
    /// <summary>
    /// Sends error reports, with files and fields, to the crash-report server.
    /// </summary>
    public interface ISentryTracker
    {
        /// <summary>
        /// Sends one report; a failed send throws, so the caller may try again.
        /// </summary>
        Task TrackErrorAsync(ModelException exception, bool isUnhandled, IEnumerable<IFileInfo> attachments, IReadOnlyDictionary<string, object> fields);
    }
}
