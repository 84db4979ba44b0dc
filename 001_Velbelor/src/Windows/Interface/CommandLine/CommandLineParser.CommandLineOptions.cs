/*
 * Turns a collection of command-line arguments into a CommandLineOptions object in one pass with
 * an enumerator, where each recognized key takes the next argument as its value. Other arguments
 * are skipped, and a malformed URI only logs a warning.
 */
using System;
using System.Collections.Generic;
using NLog;

namespace Velbelor.Windows.Interface.CommandLine
{
    internal static class CommandLineParser
    {
        public static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private const string ReasonKey = "--reason";
        private const string CustomUriKey = "--uri";

        public static CommandLineOptions Parse(ICollection<string> args)
        {
            var result = new CommandLineOptions();
            using (var iterator = args.GetEnumerator())
            {
                while (iterator.MoveNext())
                {
                    // Keys match case-insensitively, so "--URI" also works; a consumed value is
                    // never read as a key, so "--reason --uri" sets Reason to "--uri".
                    switch (iterator.Current.ToLowerInvariant())
                    {
                        case ReasonKey:
                            {
                                // A key given last with no value is ignored, and a repeated key
                                // keeps its last value.
                                if (iterator.MoveNext())
                                {
                                    result.Reason = iterator.Current;
                                }

                                break;
                            }

                        case CustomUriKey:
                        {
                            if (iterator.MoveNext())
                            {
                                    // Only absolute URIs pass; a relative one such as "home/page"
                                    // is logged and leaves CustomUri unchanged.
                                    if (Uri.TryCreate(iterator.Current, UriKind.Absolute, out Uri customUri))
                                        result.CustomUri = customUri;
                                    else
                                        Logger.Warn($"Incorrect uri '{iterator.Current}' was passed as command line argument.");
                                }
                        }

                            break;
                    }
                }
            }

            return result;
        }
    }
}
