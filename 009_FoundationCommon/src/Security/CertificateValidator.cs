/*
 * Checks an X.509 certificate by building a chain with revocation checks off and unknown
 * authorities allowed, then accepts it only when the chain's last element has the thumbprint of
 * one of the configured root certificates. Predicate wraps this check as a TLS-style callback.
 * Failures are logged as errors to a logger named after the owner type, or to the class logger
 * when no owner is given.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using JetBrains.Annotations;
using NLog;
using NLog.Fluent;

namespace Foundation.Common.Security
{
    public sealed class CertificateValidator
    {
        /// <summary>
        /// Predicate fills this lazily. If two threads race, each may build and store a lambda, but
        /// both lambdas behave the same.
        /// </summary>
        private volatile Func<X509Certificate, X509Chain, SslPolicyErrors, bool> _predicate;
        private readonly X509Certificate2[] _trustedRoots;
        private readonly ILogger _logger;

        public CertificateValidator(X509Certificate2[] trustedRoots)
            : this(trustedRoots, (Type)null)
        {
        }

        public CertificateValidator(X509Certificate2[] trustedRoots, [System.Diagnostics.CodeAnalysis.AllowNull] Type owner)
        {
            _trustedRoots = Check.NotEmpty(trustedRoots, nameof(trustedRoots));

            _logger = owner != null ? LogManager.GetLogger(owner.FullName) : _defaultLogger;
        }

        public Func<X509Certificate, X509Chain, SslPolicyErrors, bool> Predicate
        {
            // The third argument is the policy error value. A connection with no errors is
            // accepted without calling Validate; otherwise Validate checks the certificate and
            // chain passed in, which changes that chain's policy and rebuilds it.
            get { return _predicate ?? (_predicate = (c, e, h) => h == SslPolicyErrors.None || Validate(c, e)); }
        }

        private X509Certificate2[] TrustedRoots
        {
            get { return _trustedRoots; }
        }

        private ILogger Logger
        {
            get { return _logger; }
        }

        private static readonly ILogger _defaultLogger = LogManager.GetCurrentClassLogger();

        public static readonly CertificateValidator Default = new CertificateValidator(EncryptionResource.AllCertificates);


        public static Func<X509Certificate, X509Chain, SslPolicyErrors, bool> CreateDefaultPredicate([NotNull] Type owner)
        {
            return new CertificateValidator(EncryptionResource.AllCertificates, owner).Predicate;
        }

        public bool Validate(X509Certificate certificate)
        {
            // The chain lives only for this call and is disposed afterwards.
            using (var chain = new X509Chain())
            {
                return Validate(certificate, chain);
            }
        }

        public bool Validate([NotNull] X509Certificate certificate, [NotNull] X509Chain chain)
        {
            Check.NotNull(chain, nameof(chain));

            var policy = chain.ChainPolicy;
            policy.RevocationMode = X509RevocationMode.NoCheck;
            // AllowUnknownCertificateAuthority lets Build succeed with a root that is absent from
            // the machine store, so trust rests on the thumbprint match below; the roots go into
            // ExtraStore so that Build can reach them.
            policy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            policy.ExtraStore.AddRange(TrustedRoots);

            // The cast throws InvalidCastException when the certificate is not an
            // X509Certificate2.
            if (chain.Build((X509Certificate2)certificate))
            {
                var elements = chain.ChainElements;

                if (elements.Count == 0)
                {
                    Logger.Error(CultureInfo.InvariantCulture, "The chain has no elements.");
                    return false;
                }

                // The last element is the end of the chain farthest from the leaf, and its
                // thumbprint must equal a trusted root's thumbprint exactly, under ordinal
                // comparison.
                var element = elements[elements.Count - 1];

                var thumbprint = element.Certificate.Thumbprint;
                if (TrustedRoots.Any(x => string.Equals(x.Thumbprint, thumbprint, StringComparison.Ordinal)))
                {
                    return true;
                }

                Logger.Error(CultureInfo.InvariantCulture, "The expected thumbprint not found.");
                return false;
            }

            // The guard skips building the status text when error logging is off. Each status
            // becomes "(information: status)", and the statuses are joined by Format(';').
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(CultureInfo.InvariantCulture, "Revocation verification failed. Reason: {0}", chain.ChainStatus.Select(x => string.Format(CultureInfo.InvariantCulture, "({0}: {1})", x.StatusInformation.Trim(), x.Status)).Format(';'));
            }

            return false;
        }
    }
}
