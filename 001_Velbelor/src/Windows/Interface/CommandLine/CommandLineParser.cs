/*
 * Walks the argument list once and fills a CommandLineArguments. Each token is lowercased and
 * compared with two switch strings, so the switches match in any case. The first switch takes the
 * next token as the reason. The second switch takes the next token as an absolute URI, or logs a
 * warning when that token is not one. Every other token is skipped, and a repeated switch
 * overwrites the earlier value. A null token logs an error and stops the walk, returning whatever
 * was parsed before it.
 */
using Velbelor.Windows.Interface.Common;
using NLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
namespace Velbelor.Windows.Interface.CommandLine
{
    internal static class CommandLineParser
    {
        private static readonly ILogger Logger;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CommandLineArguments Parse(ICollection<string> args)
        {
            CommandLineArguments arguments = new CommandLineArguments();
            using (IEnumerator<string> enumerator = args.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    string current = enumerator.Current;
                    // A null token ends parsing early; values from the tokens before it are kept
                    // in the returned result.
                    if (current == null)
                    {
                        CommandLineParser.Logger.Error(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(19960));
                        return arguments;
                    }
                    string text = current.ToLowerInvariant();
                    if (text != null)
                    {
                        if (!(text == OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(20090)))
                        {
                            if (!(text == OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(20110)))
                            {
                                // A token that matches neither switch is skipped and is not
                                // treated as a value.
                                continue;
                            }
                        }
                        else if (enumerator.MoveNext())
                        {
                            // Calling MoveNext consumes the value token, so it is never checked as
                            // a switch; for example, the first switch followed by "r" sets Reason
                            // to "r".
                            arguments.Reason = enumerator.Current;
                            continue;
                        }
                        // Reached for the second switch, or for the first switch when it is the
                        // last token; in that case MoveNext is false again and nothing is set.
                        if (enumerator.MoveNext())
                        {
                            Uri uri;
                            // Only absolute URIs are accepted, so a relative path such as "a/b"
                            // leads to the warning and leaves CustomUri as it was.
                            if (Uri.TryCreate(enumerator.Current, UriKind.Absolute, out uri))
                            {
                                arguments.CustomUri = uri;
                            }
                            else
                            {
                                CommandLineParser.Logger.Warn(CultureInfo.InvariantCulture, VelbelorResources.CommandLineParser_IncorrectUri, enumerator.Current);
                            }
                        }
                    }
                }
            }
            return arguments;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CommandLineParser()
        {
            // The static constructor creates the logger before Parse runs, so it is ready for the
            // error and warning paths.
            CommandLineParser.Logger = LogManager.GetCurrentClassLogger();
        }
    }
}
