namespace Foundation.Extensions;

using System;
using System.Linq;
using System.Text;
using Foundation.Annotations;

public static class StringExtensions
{
    public static bool Contains(this string value, string substring, StringComparison stringComparison)
    {
        Check.NotNull(value, nameof(value));

        // Goes through IndexOf because string.Contains has no StringComparison overload on this
        // framework.
        return value.IndexOf(substring, stringComparison) != -1;
    }

    /// <summary>
    /// Keeps at most maxLength characters; shorter strings come back as they are.
    /// </summary>
    public static string Left(this string value, int maxLength)
    {
        Check.NotNull(value, nameof(value));

        if (value.Length > maxLength)
        {
            return value.Substring(0, maxLength);
        }

        return value;
    }

    public static string ToTitleCase(this string word, System.Globalization.CultureInfo culture)
    {
        // Null, empty or blank input comes back unchanged.
        if (string.IsNullOrWhiteSpace(word))
        {
            return word;
        }

        // Lowercases everything, then uppercases the first char: "hELLO" becomes "Hello".
        char[] letters = word.ToLower(culture).ToCharArray();
        letters[0] = char.ToUpper(letters[0], culture);
        return new string(letters);
    }

    /// <summary>
    /// Null gives null. Empty parts are dropped, e.g. "foo__bar" with '_' gives "FooBar".
    /// </summary>
    public static string SeparatorCaseToPascalCase(string source, params char[] separators)
    {
        if (source == null)
        {
            return null;
        }

        Check.NotNull(separators, nameof(separators));

        string[] words = source.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        return string.Join(string.Empty, words.Select(x => x.ToTitleCase(System.Globalization.CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Characters before start are left out of the result. Null gives null.
    /// </summary>
    public static string ToSnakeCase(string source, int start)
    {
        if (source == null)
        {
            return null;
        }

        StringBuilder result = new StringBuilder();

        for (int i = start; i < source.Length; i++)
        {
            char c = source[i];
            // Adding separator if
            // current char is uppercase and
            // it is not the first letter and
            // previous letter is not whitespace
            if (i != start && char.IsUpper(c))
            {
                // Underscore rules keep acronyms together: "HTTPServer" becomes "http_server" and
                // "MyID" becomes "my_id".
                bool prevIsLower = char.IsLower(source[i - 1]);
                // Do not add leading underscore if previous char is whitespace
                if (!char.IsWhiteSpace(source[i - 1]))
                {
                    // If current char is upper, then add separate only if next char is lower case
                    if (i + 1 < source.Length)
                    {
                        if (!char.IsUpper(source[i + 1]))
                        {
                            result.Append('_');
                        }
                        // Next char is upper so add underscore only if previous is lower
                        else if (prevIsLower)
                        {
                            result.Append('_');
                        }
                    }
                    // This is the last character.
                    // Add underscore only if previous is lower
                    else if (prevIsLower)
                    {
                        result.Append('_');
                    }
                }
            }

            // Whitespace turns into '_'; no underscore was added before an uppercase letter that
            // follows whitespace, so "A B" gives "a_b".
            result.Append(char.IsWhiteSpace(c) ? '_' : char.ToLowerInvariant(c));
        }

        return result.ToString();
    }

    public static string ToSnakeCase(this string value)
    {
        return ToSnakeCase(value, 0);
    }

    public static string Stress(string source)
    {
        // Marks a string by putting a '!' in front.
        return '!' + source;
    }

    /// <summary>
    /// Removes one leading '!'; otherwise result is source unchanged, and null stays null.
    /// </summary>
    public static bool TryRemoveStress(string source, out string result)
    {
        if (source != null && source.Length >= 1 && source[0] == '!')
        {
            result = source.Substring(1);
            return true;
        }

        result = source;
        return false;
    }
}
