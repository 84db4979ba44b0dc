using System;
using System.Text;
using Foundation.Annotations;

namespace Foundation.Common.Shell;

/// <summary>
/// Provides utility methods for handling command line parameters.
/// </summary>
public static class CommandLineParameters
{
    /// <summary>
    /// Substitutes placeholders in a template string with provided arguments.
    /// The placeholders follow the format {n} where n is a number between 1 and 9.
    /// The {n} placeholder is replaced with the nth argument.
    /// The {{n*}} placeholder is replaced with all arguments joined by space.
    /// Placeholders for arguments that don't exist are replaced with empty string.
    /// If the template is empty or whitespace, all arguments joined by space are returned.
    /// </summary>
    /// <param name="template">The template containing placeholders.</param>
    /// <param name="args">The arguments to substitute into the template.</param>
    /// <returns>The template with all placeholders replaced with their corresponding values.</returns>
    public static string Substitute(string template, params object[] args)
    {
        Check.NotNull(template, nameof(template));
        Check.NotNull(args, nameof(args));

        // Null entries in args become empty text here, so "a", null, "b" joins to "a  b".
        string allArgs = String.Join(" ", args);
        if (String.IsNullOrWhiteSpace(template))
            return allArgs;

        StringBuilder sb = new StringBuilder(template);
        // This runs before the numbered pass, so any "{1}".."{9}" inside the joined arguments is
        // replaced again.
        sb.Replace("{{n*}}", allArgs);
        // Only {1} through {9} are handled; "{10}" or "{0}" stays in the output unchanged.
        for (int i = 1; i <= 9; i++)
        {
            string subst = String.Format("{{{0}}}", i);
            // Missing or null arguments give empty text, so "run {2} {1}" with ("a", "b") gives
            // "run b a".
            string val = args.Length >= i ? args[i - 1]?.ToString() ?? String.Empty : String.Empty;
            sb.Replace(subst, val);
        }
        return sb.ToString();
    }
}
