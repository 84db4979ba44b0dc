using System.IO;
using Foundation.Annotations;
using Foundation.Sdk;

namespace Foundation.NativeCrashReport
{
    /// <summary>
    /// Where native crash dumps wait to be reported, and their report archives are built: the
    /// ErrorDumps\Queue folder of the application's common data, as NativeCrashReportSettings.QueuePath.
    /// </summary>
    internal sealed class NativeCrashReportPathCatalog
    {
        public NativeCrashReportPathCatalog([NotNull] IPathCatalog pathCatalog)
        {
            QueuePath = Path.Combine(Check.NotNull(pathCatalog, nameof(pathCatalog)).ApplicationCommonDataPath, "ErrorDumps", "Queue");
        }

        public string QueuePath { get; }
    }
}
