/*
 * Creates a new IConnectionReport, the entry point for one connection's reporting.
 */
using JetBrains.Annotations;

namespace Foundation.Vpn.Reporting
{
    internal interface IReportFactory
    {
        IConnectionReport StartReport();
    }
}
