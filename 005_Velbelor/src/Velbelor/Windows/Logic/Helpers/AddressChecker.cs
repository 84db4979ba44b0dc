/*
 * Finds a server address that answers a probe with an expected value, and reshapes JSON so one
 * property holds a single filtered entry. FindAccessibleAddress shuffles the addresses and probes
 * up to 20 of them, each on its own thread, through IsAddressAccessible. It then waits on a
 * CountdownEvent, which SignalIfDone releases on the first success or once every started probe has
 * reported. FindAccessibleAddressAsync runs that search on a new thread and hands the result to a
 * callback. ReplaceIpsWithFirstMatch uses GetFirstMatchingIps to replace an array property with
 * one item's value.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Velbelor.Windows.Logic.Network;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.Helpers
{
    internal static class AddressChecker
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JToken GetFirstMatchingIps(JArray items)
        {
            // Keeps the items for which KJEOKPJEEHGEIOMOBDDBDCEBIACDMLAMJKDP accepts the key from
            // 26412, then returns the value under key 26228 of the first one, or null when none
            // match; any item that is not a JObject makes the cast throw.
            return items.Where(innerIps => HEDPGJACIMPELFFNCFCCABEJKOOLMAFFFJNF.KJEOKPJEEHGEIOMOBDDBDCEBIACDMLAMJKDP((JObject) innerIps, MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(26412))).Select(innerIps => ((JObject) innerIps).GetValue(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(26228))).FirstOrDefault();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JToken ReplaceIpsWithFirstMatch(JToken json)
        {
            try
            {
                var innerJson = (JObject) json;
                // The array must be read before the property is removed; a missing property makes
                // ToObject run on null and throw, which the catch turns into a null result.
                var ipsToTest = GetFirstMatchingIps(innerJson.GetValue(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(26228)).ToObject<JArray>());
                innerJson.Property(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(26228)).Remove();
                // Removing first is required because JObject.Add throws when the property name
                // already exists.
                innerJson.Add(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(26228), ipsToTest);
                return innerJson;
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FindAccessibleAddressAsync(string[] addresses, Action<string> callback)
        {
            // The callback runs on the new thread, not on the caller's.
            new Thread(() => callback(FindAccessibleAddress(addresses))).Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FindAccessibleAddress(string[] addresses)
        {
            if (addresses.Length == 0)
            {
                return string.Empty;
            }
            var locker = new object();
            var rnd = new Random();
            // Shuffling means which reachable address wins can differ between calls.
            var newAddresses = addresses.OrderBy(x => rnd.Next()).ToArray();
            // The initial count of 1 lets a single Signal release Wait; later Signal calls throw,
            // and SignalIfDone swallows that.
            var countdownEvent = new CountdownEvent(1);
            var accessibbleIndex = -1;
            var totalChecked = 0;
            // At most 20 probes start: with 30 addresses, 20 threads run and the wait ends when
            // the 20th reports.
            for (var i = 0; i < newAddresses.Length && i < 20; i++)
            {
                var counter = i;
                new Thread(() =>
                {
                    var b = IsAddressAccessible(newAddresses[counter]);
                    lock (locker)
                    {
                        if (b)
                        {
                            // A later success can overwrite this before the waiting thread takes
                            // the lock, so the result is some accessible address, not necessarily
                            // the fastest.
                            accessibbleIndex = counter;
                        }
                        // Incrementing inside the lock gives each probe a distinct count, so
                        // exactly one failing probe sees the final total.
                        SignalIfDone(countdownEvent, newAddresses.Length, counter, b, ++totalChecked);
                    }
                }).Start();
            }
            countdownEvent.Wait();
            lock (locker)
            {
                return accessibbleIndex >= 0 ? newAddresses[accessibbleIndex] : string.Empty;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SignalIfDone(CountdownEvent countdownEvent, int total, int index, bool accessible, int checkedCount)
        {
            // A success signals at once; otherwise only the probe whose count reaches the total,
            // or 20, signals.
            if (accessible && index >= 0 && index < total)
            {
                try
                {
                    countdownEvent.Signal();
                }
                catch { }
            }
            else if (checkedCount >= total || checkedCount >= 20)
            {
                try
                {
                    countdownEvent.Signal();
                }
                catch { }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsAddressAccessible(string address)
        {
            var result = false;
            var service = new NetworkService();
            try
            {
                // Any exception from the request or parsing leaves result false.
                var r = service.SendRequest(NetworkService.CreateDomainUrl(address, MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(26238)), HttpMethod.Get);
                if (string.IsNullOrWhiteSpace(r))
                {
                    return false;
                }
                JToken jTokenAddress;
                // The lookup ignores case, and the address counts as accessible only when the
                // value equals the expected string, also ignoring case.
                JObject.Parse(r).TryGetValue(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(26252), StringComparison.CurrentCultureIgnoreCase, out jTokenAddress);
                if (jTokenAddress != null)
                {
                    result = string.Compare(jTokenAddress.ToObject<string>(), MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(26268), StringComparison.CurrentCultureIgnoreCase) == 0;
                }
            }
            catch { }
            return result;
        }
    }
}
