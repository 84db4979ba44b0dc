/*
 * Turns a startup argument list into StartupArgs by walking it once with an enumerator, where each
 * recognized key takes the next item as its value. Keys match case-insensitively and unknown items
 * are skipped. A key at the end with no value after it leaves that option at its default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Foundation.Annotations;
using NLog;

namespace Velbelor.Windows.Interface
{
    public static class StartupArgsParser
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private const string ReasonKey = "--reason";
        private const string CustomUriKey = "--uri";

        [NotNull]
        public static StartupArgs Parse([NotNull] ICollection<string> args)
        {
            Check.NotNull(args, nameof(args));
            var options = new StartupArgs();
            using (var e = args.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    var current = e.Current;
                    // A null item stops parsing and returns whatever has been set so far.
                    if (current == null)
                    {
                        Logger.Error("Failed to parse command line options - current iterator is null");
                        return options;
                    }
                    switch (current.ToLowerInvariant())
                    {
                        case ReasonKey:
                            // Whatever item comes next is taken as the value, even another key:
                            // for "--reason --uri x", Reason becomes "--uri" and "x" is then
                            // skipped as unknown.
                            if (!e.MoveNext()) continue;
                            options.Reason = e.Current;
                            break;
                        case CustomUriKey:
                            if (!e.MoveNext()) continue;
                            Uri uri;
                            // Only absolute URIs are accepted; a relative or malformed value is
                            // logged and CustomUri keeps its earlier value, null unless a previous
                            // --uri set it.
                            if (Uri.TryCreate(e.Current, UriKind.Absolute, out uri))
                            {
                                options.CustomUri = uri;
                            } else
                            {
                                Logger.Warn(CultureInfo.InvariantCulture,
                                            Common.VelbelorResources.CommandLineParser_IncorrectUri,
                                            e.Current);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            return options;
        }
    }
}
