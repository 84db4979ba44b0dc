using System.Collections.Generic;

namespace Foundation.Common.Products;

/// <summary>
/// Provides information about installed products on the system.
/// This interface is designed to enable easier mocking and testing of installed products functionality.
/// </summary>
public interface IInstalledProductsProvider
{
    /// <summary>
    /// Enumerates all installed products on the system.
    /// </summary>
    /// <returns>An enumerable collection of <see cref="Product"/> instances representing installed products.</returns>
    IEnumerable<Product> EnumerateInstalledProducts ();
}
