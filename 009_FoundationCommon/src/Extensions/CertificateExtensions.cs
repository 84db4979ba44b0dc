/*
 * Hashes an X.509 certificate's public key with a caller-chosen HashAlgorithm type and returns
 * either the raw digest or a string form, synchronously or asynchronously. Each hashing method
 * reads the key bytes through GetPublicKey and passes them to the ComputeHash byte-array
 * extensions. ToV2 wraps a base certificate in an X509Certificate2.
 */
using Foundation.Annotations;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Common.Extensions
{
    public static class CertificateExtensions
    {
        /// <summary>
        /// Builds a new X509Certificate2 from the argument instead of casting it, so a plain
        /// X509Certificate is accepted too.
        /// </summary>
        public static X509Certificate2 ToV2(this X509Certificate certificate)
        {
            Check.NotNull(certificate, nameof(certificate));
            return new X509Certificate2(certificate);
        }

        public static async Task<string> GetCertPublicKeyHashStringAsync<TAlgorithm>(this X509Certificate certificate, CancellationToken token = default)
            where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));
            // Cancellation is checked once before hashing starts; any later cancellation is left
            // to ComputeHashStringAsync.
            token.ThrowIfCancellationRequested();

            var result = await certificate.GetPublicKey().ComputeHashStringAsync<TAlgorithm>(token).ConfigureAwait(false);
            return result;
        }

        public static string GetCertPublicKeyHashString<TAlgorithm>(this X509Certificate certificate)
            where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));
            string result = certificate.GetPublicKey().ComputeHashString<TAlgorithm>();

            return result;
        }

        public static async Task<byte[]> GetCertPublicKeyHashAsync<TAlgorithm>(this X509Certificate certificate, CancellationToken token = default)
            where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));
            // The token is checked here and then passed on to ComputeHashAsync.
            token.ThrowIfCancellationRequested();
            var result = await certificate.GetPublicKey().ComputeHashAsync<TAlgorithm>(token).ConfigureAwait(false);
            return result;
        }
    }
}
