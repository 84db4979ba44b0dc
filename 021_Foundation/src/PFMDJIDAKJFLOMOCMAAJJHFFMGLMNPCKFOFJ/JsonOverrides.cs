/*
 * Applies dotted-path overrides to a JSON object and returns the result as compact JSON. It
 * returns the input unchanged when the overrides are blank or when any step throws. Both texts are
 * parsed into dictionaries with the same converter. For each override key, every segment but the
 * last is walked from the root, and a segment may carry an integer index. The last segment is
 * either assigned or appended to.
 */
using NLog;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using System;

namespace PFMDJIDAKJFLOMOCMAAJJHFFMGLMNPCKFOFJ
{
	static class JsonOverrides
	{
		private static readonly NLog.ILogger Logger;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string Apply(string json, string overrides)
		{
			if (string.IsNullOrWhiteSpace(overrides))
			{
				return json;
			}

			try
			{
				dynamic result = JsonConvert.DeserializeObject<IDictionary<string, object>>(json, new LMJNICEBIMLPPOPBEFMNLKEGLIGKJJMPDCKK());
				// The overrides text is first placed into a fixed format template, and that result
				// is what gets parsed.
				dynamic source = JsonConvert.DeserializeObject<IDictionary<string, object>>(string.Format(CultureInfo.InvariantCulture, MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(1568), overrides), new LMJNICEBIMLPPOPBEFMNLKEGLIGKJJMPDCKK());

				foreach (string key in source.Keys)
				{
					dynamic target = result;
					string[] paths = key.Split(new char[] { '.' });
					// Only segments before the last are walked, so a key with no dot skips the
					// loop and writes at the root.
					for (int i = 0; i < paths.Length - 1; i++)
					{
						string path = paths[i];

						int index = -1;
						if (path.Contains(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(1598)))
						{
							int indexBracketPos = path.IndexOf(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(1598), StringComparison.Ordinal);
							string inc = path.Substring(indexBracketPos);
							// The tail from the marker loses its first and last characters, and
							// what is left is parsed as the index. A three-character tail yields
							// its middle character, and a non-number throws into the catch below.
							inc = inc.Substring(1, inc.Length - 2);
							index = int.Parse(inc, CultureInfo.InvariantCulture);
							path = path.Substring(0, indexBracketPos);
						}

						target = target[path];
						if (index >= 0)
						{
							target = target[index];
						}
					}

					string lastPath = paths.Last();
					if (lastPath.EndsWith(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(1186), StringComparison.OrdinalIgnoreCase))
					{
						lastPath = lastPath.Substring(0, lastPath.Length - 2);
						// A matching suffix cuts two characters from the name and appends to the
						// existing collection at that key instead of replacing it.
						target[lastPath].Add(source[key]);
					}
					else
					{
						target[lastPath] = source[key];
					}
				}

				return JsonConvert.SerializeObject(result, Newtonsoft.Json.Formatting.None);
			}
			catch (Exception ex)
			{
				// A failed key leaves no partial edits, because the original json is returned
				// after logging.
				Logger.Error(ex, MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(1658));
			}
			return json;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static JsonOverrides()
		{
			GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.ABCLEJICAJKFOFBHLPELEGGJEHLBFDNGDDHA();
			Logger = NLog.LogManager.GetCurrentClassLogger();
		}
	}
}
