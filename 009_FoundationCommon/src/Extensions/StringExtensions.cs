using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Foundation.Annotations;

namespace Foundation.Common.Extensions
{
    /// <summary>
    /// The string extenstions
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Checks if the other string passed in exists within the string.
        /// </summary>
        /// <param name="value">The base value.</param>
        /// <param name="substring">The value to check.</param>
        /// <param name="stringComparison">The string comparison.</param>
        /// <returns></returns>
        public static bool Contains(this string value, string substring, StringComparison stringComparison)
        {
            Check.NotNull(value, "value");
            // IndexOf throws if substring is null; an empty substring returns 0 and so counts as
            // contained.
            return value.IndexOf(substring, stringComparison) != -1;
        }

        /// <summary>
        /// Left part of the string limited by specified position.
        /// </summary>
        /// <param name="value">The source string.</param>
        /// <param name="maxLength">Maximum length of the result string.</param>
        public static string Left(this string value, int maxLength)
        {
            Check.NotNull(value, "value");
            // A negative maxLength makes Substring throw; a longer maxLength returns the string
            // unchanged.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Converts string value to title case with the specified culture info.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <param name="culture">The culture.</param>
        public static string ToTitleCase(this string word, CultureInfo culture)
        {
            if (word.IsNullOrEmpty())
            {
                return word;
            }

            // Leading whitespace leaves the whole word untouched, even its letters further on.
            if (char.IsWhiteSpace(word[0]))
            {
                return word;
            }

            // Everything after the first character is lowered, so "hELLO" becomes "Hello" and
            // acronyms lose their capitals.
            var chars = word.ToLower(culture).ToCharArray();
            chars[0] = char.ToUpper(chars[0], culture);
            return new string(chars);
        }

        /// <summary>
        /// Converts the specified source string to PascalCase.
        /// </summary>
        /// <param name="source">The source string in underscore case.</param>
        public static string SeparatorCaseToPascalCase(string source, params char[] separators)
        {
            if (source == null)
            {
                return string.Empty;
            }

            Check.NotNull(separators, "separators");

            // Empty entries are dropped, so "my__name_" with '_' gives "MyName".
            var parts = source.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(string.Empty, parts.Select(x => x.ToTitleCase(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Converts the specified source string to underscore case.
        /// </summary>
        /// <param name="source">The source string in PascalCase.</param>
        /// <param name="start">The zero-index position where to start.</param>
        public static string ToSnakeCase(string source, int start)
        {
            if (source == null)
            {
                return string.Empty;
            }

            var result = new StringBuilder();

            for (var i = start; i < source.Length; i++)
            {
                var c = source[i];

                // An underscore is only considered before an upper case letter that is not the
                // first processed character and follows a non-space.
                if (i != start
                    && char.IsUpper(c))
                {
                    var previousCharIsLower = char.IsLower(source[i - 1]);

                    if (!char.IsWhiteSpace(source[i - 1]))
                    {
                        if (i + 1 < source.Length) // NOTE: There is a next character.
                        {
                            // An upper followed by a lower starts a new word, so in "HTTPServer"
                            // the break falls before 'S': "http_server".
                            if (!char.IsUpper(source[i + 1])) // NOTE: The next character is not a consecutive upper case.
                            {
                                result.Append('_');
                            }
                            else if (previousCharIsLower) // NOTE: The next character is a consecutive upper and the current character is a lower case.
                            {
                                result.Append('_');
                            }
                        }
                        else if (previousCharIsLower) // NOTE: It's the last character.
                        {
                            result.Append('_');
                        }
                    }
                }

                // Whitespace becomes an underscore and everything else is lowered with invariant
                // rules.
                result.Append(char.IsWhiteSpace(c) ? '_' : char.ToLowerInvariant(c));
            }

            return result.ToString();
        }

        /// <summary>
        /// Converts the specified source string to underscore case.
        /// </summary>
        /// <param name="value">The source string in PascalCase.</param>
        public static string ToSnakeCase(this string value)
        {
            return ToSnakeCase(value, 0);
        }

        /// <summary>
        /// Adds a '!' to the beginning of the string.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static string Stress(string source)
        {
            return "!" + source;
        }

        /// <summary>
        /// Attempts to remove a '!' at the beginning of a string
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static bool TryRemoveStress(string source, out string result)
        {
            // Null is reported as nothing removed but still yields an empty string rather than
            // null.
            if (source == null)
            {
                result = string.Empty;
                return false;
            }

            // Only one leading '!' is removed; "!!x" gives "!x".
            if (source.Length >= 1 && source[0] == '!')
            {
                result = source.Substring(1);
                return true;
            }

            result = source;
            return false;
        }

        /// <summary>
        /// Converts a string to an IPAddress.
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns >Null if the conversion fails otherwise the converted IPAddress.</returns>
        public static IPAddress ToIPAddress(this string value)
        {
            if (IPAddress.TryParse(value, out IPAddress ip))
            {
                return ip;
            }

            return null;
        }

        /// <summary>
        /// Sanitizes the input.
        /// Removes control characters from the input string.
        /// </summary>
        /// <param name="input">The input string to sanitize.</param>
        /// <returns>The input string with control characters removed.</returns>
        public static string SanitizeInput(this string input)
        {
            // Null input gives an empty string, since the string constructor treats a null array
            // as empty.
            return new string(input?.Where(c => !char.IsControl(c)).ToArray());
        }
    }
}
