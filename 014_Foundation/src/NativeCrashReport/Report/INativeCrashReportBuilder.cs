/*
 * Contract for asynchronously building report data from one module's dump file and that module's
 * settings; a null result is possible.
 */
using System.Threading.Tasks;
using Foundation.Vpn.ServiceDiscovery.NativeCrashReport;
using Foundation.Annotations;

namespace Foundation.NativeCrashReport.Report;

[PublicAPI]
internal interface INativeCrashReportBuilder
{
    Task<ReportData?> BuildReportAsync(string moduleName, string dumpFileName, NativeCrashReportModuleSettings settings);
}
