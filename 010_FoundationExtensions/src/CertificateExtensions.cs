using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;


// ReSharper disable once CheckNamespace
namespace Foundation.Extensions
{
    /// <summary>
    /// Provides a set of static methods for certificate extensions.
    /// </summary>
    public static class CertificateExtensions
    {
        /// <summary>
        /// Converts X509Certificate-X.509 v.1 to v.2.
        /// </summary>
        /// <param name="certificate">X509Certificate-X.509 v.1.</param>
        /// <returns>The X509 v.2 certificate.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static X509Certificate2 ToV2([NotNull] this X509Certificate certificate)
        {
            // Fails before the copy constructor runs, so a null certificate surfaces as an
            // argument error naming this parameter.
            Check.NotNull(certificate, nameof(certificate));

            // Builds a separate X509Certificate2 over the same certificate; the caller owns the
            // result and should dispose it.
            return new X509Certificate2(certificate);
        }

        /// <summary>
        /// Computes the hash of public key contained in a given <paramref name="certificate"/>.
        /// </summary>
        /// <typeparam name="TAlgorithm">The type of the hash algorithm.</typeparam>
        /// <param name="certificate">Certificate.</param>
        /// <param name="token">CancellationToken (Optional).</param>
        /// <returns>The hash of the public key, stored in the given <paramref name="certificate"/>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<string> GetCertPublicKeyHashStringAsync<TAlgorithm>(this X509Certificate certificate,
            CancellationToken token = default) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));
            // Checked before any work so an already cancelled token never starts hashing the key.
            token.ThrowIfCancellationRequested();

            // Hashes only the raw public key bytes, not the whole certificate, so two certificates
            // sharing one key give the same hash.
            return await certificate.GetPublicKey().ComputeHashStringAsync<TAlgorithm>(token).ConfigureAwait(false);
        }

        /// <summary>
        /// Computes the hash of public key contained in a given <paramref name="certificate"/>.
        /// </summary>
        /// <typeparam name="TAlgorithm">The type of the hash algorithm.</typeparam>
        /// <param name="certificate">Certificate.</param>
        /// <returns>The hash of the public key, stored in the given <paramref name="certificate"/>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCertPublicKeyHashString<TAlgorithm>([NotNull] this X509Certificate certificate)
            where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));

            // Same key bytes as the async variant, so both give matching results for one
            // certificate and algorithm.
            return HashAlgorithmExtensions.ComputeHashString<TAlgorithm>(certificate.GetPublicKey());
        }

        /// <summary>
        /// Computes the hash of public key contained in a given <paramref name="certificate"/>.
        /// </summary>
        /// <typeparam name="TAlgorithm">The type of the hash algorithm.</typeparam>
        /// <param name="certificate">Certificate.</param>
        /// <param name="token">CancellationToken (Optional).</param>
        /// <returns>The hash of the public key, stored in the given <paramref name="certificate"/>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<byte[]> GetCertPublicKeyHashAsync<TAlgorithm>(this X509Certificate certificate,
            CancellationToken token = default) where TAlgorithm : HashAlgorithm
        {
            Check.NotNull(certificate, nameof(certificate));
            token.ThrowIfCancellationRequested();

            // ConfigureAwait(false) avoids resuming on the caller's context, which keeps library
            // callers from deadlocking on sync waits.
            return await certificate.GetPublicKey().ComputeHashAsync<TAlgorithm>(token).ConfigureAwait(false);
        }
    }
}
