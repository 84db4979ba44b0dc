/*
 * Applies a small patch to the engine's JSON configuration. The patch is a list of `"path": value`
 * pairs without outer braces. Both texts are parsed with `DictionaryJsonConverter` into nested
 * dictionaries and lists. Each patch path is walked through the source, and the value is set or
 * appended. The result is compact JSON. Any failure is logged, and the source is returned
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using NLog;

namespace Foundation.Vpn.Hydra.Configuration.Patch
{
    internal static class HydraConfigurationPatcher
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static String PatchConfig(String sourceConfig, String patchConfig)
        {
            // An empty or whitespace patch leaves the configuration as it came in, and no parsing
            // takes place.
            if (String.IsNullOrWhiteSpace(patchConfig))
                return sourceConfig;

            try
            {
                dynamic parsedSourceConfig = JsonConvert.DeserializeObject<IDictionary<string, object>>(sourceConfig, new DictionaryJsonConverter());
                // Need to add curly brackets since the rest of the content does not have outermost curly brackets
                dynamic parsedPatchConfig = JsonConvert.DeserializeObject<IDictionary<string, object>>(String.Format(CultureInfo.InvariantCulture, "{{{0}}}", patchConfig), new DictionaryJsonConverter());

                foreach (string key in parsedPatchConfig.Keys)
                {
                    dynamic source_tmp = parsedSourceConfig;
                    // Each segment before the last is one step down. For example, "a.b[2].c" goes
                    // to source["a"], then ["b"][2], and then sets "c".
                    var structured_key = key.Split('.');
                    for (int i = 0; i < structured_key.Length - 1; i++)
                    {
                        string structured_key_entry = structured_key[i];
                        int index = -1;
                        if (structured_key_entry.Contains("["))
                        {
                            int beginIndex = structured_key_entry.IndexOf("[", StringComparison.Ordinal);
                            // For "b[2]", `beginIndex` is 1 and this gives "[2]". The next line
                            // strips the brackets, which leaves 2, and the segment name becomes
                            // "b".
                            string indexString = structured_key_entry.Substring(beginIndex, structured_key_entry.Length - beginIndex);
                            indexString = indexString.Substring(1, indexString.Length - 2);
                            index = Int32.Parse(indexString, CultureInfo.InvariantCulture);
                            structured_key_entry = structured_key_entry.Substring(0, beginIndex);
                        }

                        // A missing name or an index outside the list throws here. That aborts the
                        // whole patch through the catch below.
                        source_tmp = source_tmp[structured_key_entry];
                        if (index >= 0)
                            source_tmp = source_tmp[index];
                    }

                    var last = structured_key.Last();

                    // A "[]" patch key arrives as a list from the converter. Its items are
                    // appended to the existing source list, and the list is not replaced.
                    if (last.EndsWith("[]", StringComparison.OrdinalIgnoreCase))
                    {
                        last = last.Substring(0, last.Length - 2);
                        source_tmp[last].AddRange(parsedPatchConfig[key]);
                    }
                    else
                    {
                        source_tmp[last] = parsedPatchConfig[key];
                    }
                }

                // Only the parsed copy was changed, so a failure at any point leaves
                // `sourceConfig` intact for the fallback below.
                return JsonConvert.SerializeObject(parsedSourceConfig, Formatting.None);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Could not patch hydra configuration");
                // Return base config if patching fails for some reason
                return sourceConfig;
            }
        }
    }
}
