/*
 * Integer error categories for connection outcomes, numbered 0 through 7. Default aliases Success,
 * so 0 means success. They are plain int constants, the same type as the ErrorCategory field on
 * connection events.
 */
namespace Foundation.Vpn.Reporting
{
    internal static class ConnectionErrorCategory
    {
        internal const int Success = 0;
        internal const int InternalError = 1;
        internal const int ConnectionError = 2;
        internal const int ConnectionStuck = 3;
        internal const int NoNetworkError = 4;
        internal const int Failed = 5;
        internal const int Canceled = 6;
        internal const int AppLevelError = 7;

        internal const int Default = Success;
    }
}
