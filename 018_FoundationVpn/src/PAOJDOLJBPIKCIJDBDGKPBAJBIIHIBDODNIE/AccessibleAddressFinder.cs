/*
 * Picks a reachable server address by probing up to 20 entries of a shuffled list on parallel
 * threads, each sending an HTTP GET and checking one JSON field of the reply. A shared lock guards
 * the result index and the count of checks, and a one-count CountdownEvent releases the caller on
 * the first success or after every started probe has reported. The JSON helpers reduce an array
 * property to its first qualifying entry.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Foundation.Vpn.VelbeLor.Network;
using Newtonsoft.Json.Linq;

namespace PAOJDOLJBPIKCIJDBDGKPBAJBIIHIBDODNIE;

internal static class AccessibleAddressFinder
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static JToken GetFirstMatchingValue(JArray items)
    {
        // Each element is cast to JObject, so a non-object entry throws; the result is null when
        // no element passes the check.
        return items
            .Where((JToken innerIps) => HEDPGJACIMPELFFNCFCCABEJKOOLMAFFFJNF.KJEOKPJEEHGEIOMOBDDBDCEBIACDMLAMJKDP((JObject)innerIps, MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(198)))
            .Select((JToken innerIps) => ((JObject)innerIps).GetValue(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(0)))
            .FirstOrDefault();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static JToken ReplaceWithFirstMatch(JToken token)
    {
        try
        {
            JObject obj = (JObject)token;
            // A missing key makes GetValue return null and the ToObject call throw, and the catch
            // turns that into a null result.
            JToken firstMatch = GetFirstMatchingValue(obj.GetValue(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(0)).ToObject<JArray>());
            // Removing first avoids the duplicate-key exception that JObject.Add would raise; the
            // property ends up last in the object.
            obj.Property(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(0)).Remove();
            obj.Add(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(0), firstMatch);
            return obj;
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void BeginFindAccessibleAddress(string[] addresses, Action<string> callback)
    {
        // The callback runs on the new worker thread, not on the caller's thread.
        new Thread(delegate ()
        {
            callback(FindAccessibleAddress(addresses));
        }).Start();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string FindAccessibleAddress(string[] addresses)
    {
        if (addresses.Length == 0)
        {
            return string.Empty;
        }
        object locker = new();
        Random rnd = new();
        // Random sort keys shuffle the list, so which 20 addresses get probed varies from call to
        // call.
        string[] newAddresses = addresses
            .OrderBy((string x) => rnd.Next())
            .ToArray();
        // A count of one means the first Signal, from a success or from the final failure,
        // releases Wait.
        CountdownEvent countdownEvent = new(1);
        int accessibbleIndex = -1;
        int totalChecked = 0;
        for (int counter = 0; counter < newAddresses.Length && counter < 20; counter++)
        {
            // Each thread gets its own copy of the index instead of sharing the loop counter.
            int index = counter;
            new Thread(delegate ()
            {
                bool flag = IsAddressAccessible(newAddresses[index]);
                lock (locker)
                {
                    if (flag)
                    {
                        // Later successes overwrite this, so the address returned is the last
                        // success recorded before the caller takes the lock.
                        accessibbleIndex = index;
                    }

                    totalChecked++;
                    SignalIfDone(countdownEvent, newAddresses.Length, index, flag, totalChecked);
                }
            }).Start();
        }

        countdownEvent.Wait();
        lock (locker)
        {
            return ((accessibbleIndex >= 0) ? newAddresses[accessibbleIndex] : string.Empty);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SignalIfDone(CountdownEvent countdownEvent, int total, int index, bool accessible, int checkedCount)
    {
        // Once the count is zero, further Signal calls throw InvalidOperationException, which is
        // swallowed.
        if (accessible && index >= 0 && index < total)
        {
            try
            {
                countdownEvent.Signal();
            }
            catch
            {
            }

            return;
        }

        // Failures signal only once every started probe has reported. With 30 addresses, 20
        // threads start and the 20th report signals; with 3 addresses and no success, the 3rd
        // does.
        if (checkedCount < total && checkedCount < 20)
        {
            return;
        }

        try
        {
            countdownEvent.Signal();
        }
        catch
        {
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsAddressAccessible(string address)
    {
        // Any network, parse or conversion exception leaves this false.
        bool result = false;
        NetworkService networkService = new();
        try
        {
            string text = networkService.SendRequest(NetworkService.CreateDomainUrl(address, MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(10)), System.Net.Http.HttpMethod.Get);
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            // A missing field leaves value null, so the result stays false.
            JObject.Parse(text).TryGetValue(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(24), StringComparison.CurrentCultureIgnoreCase, out var value);
            if (value != null)
            {
                result = string.Compare(value.ToObject<string>(), MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(40), StringComparison.CurrentCultureIgnoreCase) == 0;
            }
        }
        catch
        {
        }

        return result;
    }
}
