/*
 * Yields one Product per subkey of the installer products key, first from the 32-bit registry view
 * and then, on a 64-bit OS, from the 64-bit view. The method is an iterator, so no key is opened
 * until enumeration starts, and keys are disposed as iteration moves past them or stops.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace Foundation.Common.Products
{
    /// <summary>
    /// Reads per-product installer records from HKCR\Installer\Products and turns each subkey into
    /// a Product.
    /// </summary>
    public sealed class InstalledProductsProvider : IInstalledProductsProvider
    {
        public IEnumerable<Product> EnumerateInstalledProducts()
        {
            foreach (var product in EnumerateInstalledProducts(RegistryView.Registry32))
                yield return product;
            // A 32-bit OS has no separate 64-bit view, so only the first pass runs there.
            if (Environment.Is64BitOperatingSystem)
                foreach (var product in EnumerateInstalledProducts(RegistryView.Registry64))
                    yield return product;
        }

        private static IEnumerable<Product> EnumerateInstalledProducts(RegistryView view)
        {
            using var classesRootKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, view);
            using var langidKey = classesRootKey.OpenSubKey(@"Installer\Products", false);
            // A missing products key yields nothing instead of throwing.
            if (langidKey == null)
                yield break;
            var subKeyNames = langidKey.GetSubKeyNames();
            for (var i = 0; i < subKeyNames.Length; i++)
            {
                var subKeyName = subKeyNames[i];
                using var utypeKey = langidKey.OpenSubKey(subKeyName, false);
                var values = new Dictionary<string, object>();
                // If OpenSubKey returns null, for example because the subkey is gone by the time
                // it is opened, that subkey is skipped and no Product is yielded for it.
                if (utypeKey != null)
                {
                    foreach (var name in utypeKey.GetValueNames())
                    {
                        var value = utypeKey.GetValue(name);
                        // Values that read back as null are left out, so Properties only holds
                        // entries that have data.
                        if (value != null)
                            values[name] = value;
                    }
                    yield return new Product(subKeyName, values);
                }
            }
        }
    }
}
