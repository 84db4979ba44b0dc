/*
 * Static form of the chain check in CertificateValidator that takes the roots and the logger from
 * the caller and logs failures as warnings.
 */
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Foundation.Common.Extensions;
using NLog;

namespace Foundation.Common.Security
{
    internal static class Certificates
    {
        #region Public Methods

        public static bool ValidateCertificate(X509Certificate2 certificate, X509Chain chain, X509Certificate2[] rootCertificates, ILogger logger)
        {
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            // The caller's chain policy is changed in place, and the roots are appended to its
            // ExtraStore.
            chain.ChainPolicy.ExtraStore.AddRange(rootCertificates);

            if (!chain.Build(certificate))
            {
                var chainErrors = chain.ChainStatus.Select(x => string.Format(CultureInfo.InvariantCulture, "({0}: {1})", x.StatusInformation.Trim(), x.Status)).ToArray();

                // "Unknown" stays as the reason only when ChainStatus is empty; otherwise the
                // formatted statuses are joined with commas.
                var reason = "Unknown";
                if (chainErrors.Length > 0)
                {
                    reason = string.Join(",", chainErrors);
                }

                logger.Warn(CultureInfo.InvariantCulture, "Revocation verification failed. Reason: " + reason);
                return false;
            }

            // Last() throws InvalidOperationException if the chain has no elements, because this
            // method has no separate empty check.
            var thumbprint = chain.ChainElements.Cast<X509ChainElement>().Last().Certificate.Thumbprint;
            if (!rootCertificates.Any(x => string.Equals(x.Thumbprint, thumbprint, System.StringComparison.Ordinal)))
            {
                logger.Warn(CultureInfo.InvariantCulture, "Root certificate verification failed.");
                return false;
            }
            return true;
        }

        #endregion Public Methods
    }
}
