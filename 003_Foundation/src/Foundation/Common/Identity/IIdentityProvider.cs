using System.Threading.Tasks;

namespace Foundation.Common.Identity
{
    /// <summary>
    /// Represents an identity provider that would provide
    /// identity of type <typeparamref name="TIdentity"/> 
    /// </summary>
    /// <typeparam name="TIdentity">The type of the provided identity</typeparam>
    public interface IIdentityProvider<TIdentity>
    {
        /// <summary>
        /// Queries for identity asynchronously
        /// </summary>
        /// <returns>An asynchronous task having the given type</returns>
        Task<TIdentity> QueryIdentity();
    }

}
