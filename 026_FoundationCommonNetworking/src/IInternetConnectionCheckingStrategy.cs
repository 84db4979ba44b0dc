/*
 * Exposes internet connectivity as a single read-only boolean, hiding how it is checked.
 */
namespace Foundation.Common.Networking
{
    public interface IInternetConnectionCheckingStrategy
    {

        bool IsConnectedToInternet
        {
            get;
        }
    }
}
