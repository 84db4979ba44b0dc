/*
 * Internal end report: WithReason returns a report, so it can be chained before Ended, or before
 * Broken, which takes an internal-error flag and a description.
 */
namespace Foundation.Vpn.Reporting
{
    internal interface IConnectionEndReport
    {
        IConnectionEndReport WithReason(Foundation.Common.Reason reason);

        void Ended(VpnConnectionCounters connectionCounters);

        void Broken(VpnConnectionCounters connectionCounters, bool isInternalError, string failureDescription);
    }
}
