/*
 * Declares a single operation for clearing a DNS cache held by an implementation.
 */
namespace Foundation.Common.Networking.DomainName
{
    public interface IDnsCacheService
    {
        void ClearCache();
    }
}
