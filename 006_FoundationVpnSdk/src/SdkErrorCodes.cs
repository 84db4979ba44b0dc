/*
 * Numbers the SDK failure kinds from 1 upward, one per operation, from initialization through
 * logout.
 */
namespace Foundation.Vpn.Sdk
{
    public enum SdkErrorCodes
    {
        InitializationError = 1,
        LoginError,
        CredentialsError,
        StartVpnError,
        StopVpnError,
        GetLocationError,
        GetConnectionStateError,
        LogoutError
    }
}
