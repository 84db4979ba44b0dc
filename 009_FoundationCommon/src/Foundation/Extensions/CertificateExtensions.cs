/*
 * Certificate helpers: ToV2 wraps a certificate as an X509Certificate2. The hash helpers take the
 * raw public key bytes from GetPublicKey and pass them to the ComputeHash extensions, which are
 * parameterized by the HashAlgorithm type and return a string or bytes, either synchronously or
 * asynchronously.
 */
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Extensions
{
    public static class CertificateExtensions
    {
        #region Public methods

        public static X509Certificate2 ToV2(this X509Certificate certificate)
        {
            Check.NotNull(certificate, nameof(certificate));
            // Builds a new X509Certificate2 from the given certificate instead of casting, so a
            // plain X509Certificate is accepted too.
            return new X509Certificate2(certificate);
        }

        public static async Task<string> GetCertPublicKeyHashStringAsync<TAlgorithm>(this X509Certificate certificate, CancellationToken token = default)
            where TAlgorithm : System.Security.Cryptography.HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));
            // Cancellation is checked before the public key is read, so an already cancelled token
            // stops the call before any hashing starts.
            token.ThrowIfCancellationRequested();
            return await certificate.GetPublicKey().ComputeHashStringAsync<TAlgorithm>(token);
        }

        public static string GetCertPublicKeyHashString<TAlgorithm>(this X509Certificate certificate)
            where TAlgorithm : System.Security.Cryptography.HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));
            // Synchronous counterpart of the async string variant; it takes no token.
            return certificate.GetPublicKey().ComputeHashString<TAlgorithm>();
        }

        public static async Task<byte[]> GetCertPublicKeyHashAsync<TAlgorithm>(this X509Certificate certificate, CancellationToken token = default)
            where TAlgorithm : System.Security.Cryptography.HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));
            token.ThrowIfCancellationRequested();
            // Returns the raw hash bytes instead of a string.
            return await certificate.GetPublicKey().ComputeHashAsync<TAlgorithm>(token);
        }

        #endregion
    }
}
