/*
 * Strips build metadata after a plus sign from product version strings.
 */
using Foundation.Annotations;
namespace Foundation.Common.Extensions;

public static class FileVersionInfoExtensions
{
    private static readonly char[] SplitChars = ['+'];
    public static string GetPureProductVersion(this System.Diagnostics.FileVersionInfo fileVersionInfo)
    {
        Check.NotNull(fileVersionInfo);

        return GetPureProductVersion(fileVersionInfo.ProductVersion!);
    }

    public static string GetPureProductVersion(string productVersion)
    {
        Check.NotNull(productVersion);

        // A limit of two parts keeps only the text before the first '+', so "2.1.0+abc" gives
        // "2.1.0"; with no '+', the whole string is returned.
        var values = productVersion.Split(SplitChars, 2);
        var result = values[0];

        return result;
    }
}
