/*
 * Answers IsNet48Supported from the OS version reported by Environment; one version case also
 * requires two root certificates in the local machine store.
 */
using Foundation.Common.Extensions;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Foundation.Common.FrameworkSupport {

    public static class FrameworkSupportProvider {

        public static bool IsNet48Supported() {
            var os = Environment.OSVersion;
            var rootKeyOid = os.Version.Major;
            if (rootKeyOid < 6)
                return false;
            // Major below 6 is rejected; 6.0 and 6.2 fail, 6.1 needs a service pack plus the
            // certificates, other 6.x and majors other than 10 pass, and 10 needs build 14393 or
            // later, e.g. 10.0.10586 fails.
            switch (rootKeyOid) {
                case 6:
                    if (os.Version.Minor < 1)
                        return false;
                    if (os.Version.Minor == 1) {
                        if (string.IsNullOrEmpty(os.ServicePack))
                            return false;
                        return IsRootCertificatesInstalled();
                    }
                    if (os.Version.Minor == 2)
                        return false;
                    break;
                case 10:
                    return os.Version.Build >= 14393;
            }
            return true;
        }

        public static bool IsRootCertificatesInstalled() {
            bool isUserTrustCTLRootInstalled = false;
            bool isInternalTrustCTLRootInstalled = false;
            // Reads the LocalMachine Root store read-only; both searches pass validOnly false, so
            // certificates match by subject whether or not they validate.
            var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            var userTrustRoot = store.Certificates.Find(X509FindType.FindBySubjectName, "USERTrust RSA Certification Authority", false);
            foreach (var cert in userTrustRoot) {
                // A subject match alone is not enough: only a certificate whose thumbprint
                // matches, ignoring case, counts.
                if (cert.Thumbprint != null && cert.Thumbprint.Equals("2B8F1B57330DBBA2D07A6C51F70EE90DDAB9AD8E", StringComparison.OrdinalIgnoreCase)) {
                    isUserTrustCTLRootInstalled = true;
                    break;
                }
            }
            var internalTrustRoot = store.Certificates.Find(X509FindType.FindBySubjectName, "AAA Certificate Services", false);
            foreach (var cert in internalTrustRoot) {
                if (cert.Thumbprint != null && cert.Thumbprint.Equals("D1EB23A46D17D68FD92564C2F1F1601764D8E349", StringComparison.OrdinalIgnoreCase)) {
                    isInternalTrustCTLRootInstalled = true;
                    break;
                }
            }
            store.Close();
            // Both certificates must be found; either one missing gives false.
            return isUserTrustCTLRootInstalled && isInternalTrustCTLRootInstalled;
        }
    }
}
