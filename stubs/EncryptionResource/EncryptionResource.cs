// Stand-in for the product's embedded pinned root certificates, which the tree does not hold.
// The certificates trusted here are the root certificates of this machine's own stores, so a
// server is accepted when its chain ends in a root the machine trusts (the local stand-in
// servers of stubs/ included, once their root is installed).
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Foundation.Common.Security
{
	public static class EncryptionResource
	{
		public static X509Certificate2[] AllCertificates => Read(StoreLocation.CurrentUser).Concat(Read(StoreLocation.LocalMachine)).ToArray();

		private static IEnumerable<X509Certificate2> Read(StoreLocation location)
		{
			using (var store = new X509Store(StoreName.Root, location))
			{
				store.Open(OpenFlags.ReadOnly);
				return store.Certificates.Cast<X509Certificate2>().ToArray();
			}
		}
	}
}
