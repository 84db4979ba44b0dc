using Foundation.Annotations;

namespace Foundation.Common.Text;

/// <summary>
/// Provides methods for validating ASCII characters in strings.
/// </summary>
public static class AsciiValidator
{
    /// <summary>
    /// Determines whether a string contains only printable ASCII characters.
    /// </summary>
    /// <param name="str">The string to check.</param>
    /// <returns>True if all characters in the string are printable ASCII characters (between 32 and 126); otherwise, false.</returns>
    public static bool IsStringAsciiPrintable(string str)
    {
        Check.NotNull(str, nameof(str));

        foreach (char c in str)
        {
            // Accepts only 32 (space) through 126 ('~'), so tab, newline, DEL and any non-ASCII
            // character fail.
            if (c < ' ' || c > '~')
            {
                return false;
            }
        }
        // An empty string has no characters to reject, so it counts as printable.
        return true;
    }
}
