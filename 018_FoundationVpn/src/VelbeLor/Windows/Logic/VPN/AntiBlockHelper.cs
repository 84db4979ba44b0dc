/*
 * Picks reachable addresses for anti-block servers. While the server list is parsed,
 * PrepareJTokenForAntiBlock replaces an entry's groups of candidate IPs with the first group whose
 * condition passes. At connect time, FindAccessibleServerSync sends a /ping request to up to 20 of
 * those IPs in parallel and returns one that answered "pong". The probe threads share one lock, a
 * result index and a countdown, which releases the caller on the first success or after the last
 * probe.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Velbelor.Windows.Logic.VPN.Server;
using Foundation.Vpn.VelbeLor.Network;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN
{
    static class AntiBlockHelper
    {
        /// <summary>
        /// Public because the anti-block server classes read their narrowed address list from this
        /// key.
        /// </summary>
        public const string JsonKeyIps = "ips";
        const string JsonKeyAnswer = "answer";
        const string JsonValueCorrectAnswer = "pong";
        const string JsonKeyCondition = "condition";
        const int MaxAddressCheckArrayCapacity = 20;

        /// <summary>
        /// Each element must be an object, or the cast throws InvalidCastException. An element with
        /// no condition key always passes. Returns the "ips" token of the first passing group, or
        /// null if none passes.
        /// </summary>
        public static JToken GetValidatedIpList(JArray ipArrays)
        {
            return
               ipArrays.Where(innerIps => ServerManager.CheckConditionOfObject((JObject)innerIps, JsonKeyCondition))
                   .Select(innerIps => ((JObject)innerIps).GetValue(JsonKeyIps)).FirstOrDefault();
        }

        public static JToken PrepareJTokenForAntiBlock(JToken serverToken)
        {
            try
            {
                JObject serverJObject = (JObject)serverToken;

                // The token is changed in place, since the cast does not create a new object. Any
                // failure, such as a non-object token or a missing ips key, is swallowed and
                // returns null, which makes ServerManager drop this anti-block entry.
                JToken bestIpList = GetValidatedIpList(serverJObject.GetValue(JsonKeyIps).ToObject<JArray>());
                ((JToken) serverJObject.Property(JsonKeyIps)).Remove(); // remove whole IPS obj content
                serverJObject.Add(JsonKeyIps, bestIpList); //create new added ips obj with only selected ip
                return serverJObject;
            }
            catch
            {
                return null;
            }
        }

        public static void FindAccessibleServerASync(string [] addressed, Action<string> action)
        {
            // Runs the blocking search on a new thread and hands its result, possibly an empty
            // string, to action on that same thread.
            new Thread(() => action.Invoke(FindAccessibleServerSync(addressed))).Start();
        }

        public static string FindAccessibleServerSync(string[] addresses)
        {
            // Returning here matters: with no probes started, nothing would ever signal the
            // countdown and Wait would block forever.
            if (addresses.Length == 0) return string.Empty;
            object locker = new object();

            Random rnd = new Random();
            // Shuffling means the 20-probe cap takes a random subset on each call rather than
            // always the first 20 addresses.
            string[] newAddresses = addresses.OrderBy(x => rnd.Next()).ToArray();
            // The initial count is 1, so the first Signal releases Wait. Later Signal calls throw
            // and are absorbed in OnServerCheckFinished.
            CountdownEvent countdownEvent = new CountdownEvent(1);
            int accessibbleIndex = -1;

            int totalChecked = 0;
            for (int i = 0; i < newAddresses.Length && i < MaxAddressCheckArrayCapacity; i++)
            {
                // Captures a per-iteration copy of i so each thread probes its own address.
                int counter = i;
                new Thread(() =>
                {
                    bool isAccessible = IsAccessible(newAddresses[counter]);
                    // The lock serialises writes to the index and the completion count. If several
                    // probes succeed, whichever writes last before the return is the address
                    // returned.
                    lock (locker)
                    {
                        if (isAccessible)
                        {
                            accessibbleIndex = counter;
                        }
                        OnServerCheckFinished(countdownEvent, newAddresses.Length, counter, isAccessible, ++totalChecked);
                    }
                }).Start();
            }

            // Example: 30 addresses, none reachable; 20 probes start, and the 20th completion
            // raises totalChecked to 20 and signals.
            countdownEvent.Wait();
            lock (locker)
            {
                return accessibbleIndex >= 0 ? newAddresses[accessibbleIndex] : string.Empty;
            }
        }

        /// <summary>
        /// Signals on any success. On a failure it signals only when the finished count reaches the
        /// smaller of the array length and the cap, that is, when every started probe is done.
        /// </summary>
        private static void OnServerCheckFinished(CountdownEvent countdownEvent, int addressesArrayLength, int index, bool isAccessible, int totalChecked)
        {
            if (isAccessible && index >= 0 && index < addressesArrayLength)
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

            if (totalChecked >= addressesArrayLength || totalChecked >= MaxAddressCheckArrayCapacity)
            {
                try
                {
                    countdownEvent.Signal();
                }
                catch 
                {
                }
            }
        }

        /// <summary>
        /// Returns false for an empty response, non-JSON text, a missing answer key or any
        /// exception; otherwise the answer is compared to "pong" ignoring case.
        /// </summary>
        private static bool IsAccessible(string address)
        {
            bool result = false;
            NetworkService service = new NetworkService();
            try
            {
                var response = service.SendRequest(NetworkService.CreateDomainUrl(address, "/ping"), HttpMethod.Get);
                if (string.IsNullOrWhiteSpace(response)) return false;

                JObject.Parse(response).TryGetValue(JsonKeyAnswer, StringComparison.CurrentCultureIgnoreCase, out var answer);
                if (answer != null)
                {
                    result = string.Compare(answer.ToObject<string>(), JsonValueCorrectAnswer, StringComparison.CurrentCultureIgnoreCase) == 0;
                }
            }
            catch
            {
            }
            return result;
        }
    }
}
