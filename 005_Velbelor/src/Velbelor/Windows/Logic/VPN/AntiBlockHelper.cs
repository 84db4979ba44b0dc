/*
 * Supports anti-block servers in two ways. It filters JSON IP lists by condition queries, and it
 * picks a reachable address by probing each candidate's /ping endpoint in parallel.
 * PrepareJTokenForAntiBlock replaces a server object's ips array with the first inner list whose
 * condition passes. FindAccessibleServerSync shuffles the addresses, starts one thread per
 * candidate up to 20, and waits on a CountdownEvent that the first success or the final failure
 * releases.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Velbelor.Windows.Logic.Database;
using Velbelor.Windows.Logic.Network;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN
{
  internal static class AntiBlockHelper
  {
    public const string JsonKeyIps = "ips";
    private const string JsonKeyAnswer = "answer";
    private const string JsonValueCorrectAnswer = "pong";
    private const string JsonKeyCondition = "condition";
    private const int MaxAddressCheckArrayCapacity = 20;

    /// <summary>
    /// Each element is an object holding an optional condition and an ips value; elements without a
    /// condition pass, the first passing element wins, and null is returned when none qualifies.
    /// </summary>
    public static JToken GetValidatedIpList(JArray ipArrays)
    {
      return
          ipArrays
          .Where(innerIps => ServerManager.CheckConditionOfObject(innerIps as JObject, JsonKeyCondition))
          .Select(innerIps => (innerIps as JObject).GetValue(JsonKeyIps))
          .FirstOrDefault();
    }

    public static JToken PrepareJTokenForAntiBlock(JToken serverToken)
    {
      try
      {
        var serverObject = (serverToken as JObject);
        var filteredIps = GetValidatedIpList(serverObject.GetValue(JsonKeyIps).ToObject<JArray>());
        // Rewrites the given object in place, putting the filtered result under ips; any
        // exception, such as a missing ips key, yields null, and the caller then skips the server.
        serverObject.Property(JsonKeyIps).Remove();
        serverObject.Add(JsonKeyIps, filteredIps);
        return serverObject;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Runs the synchronous search on a new foreground thread, so the callback runs on that thread
    /// rather than on the caller's.
    /// </summary>
    public static void FindAccessibleServerASync(string[] addressed, Action<string> action)
    {
      new Thread(() =>
      {
        action(FindAccessibleServerSync(addressed));
      }).Start();
    }

    /// <summary>
    /// Checks up to 20 of the addresses in parallel, in random order, and returns an accessible one.
    /// Returns an empty string if none of the checked addresses are available.
    /// </summary>
    public static string FindAccessibleServerSync(string[] addresses)
    {
      // With no addresses no thread would ever signal the event, and Wait below would block
      // forever.
      if (addresses.Length == 0)
      {
        return string.Empty;
      }

      var locker = new object();
      var rnd = new Random();

      // Shuffling means the address returned does not follow the input order.
      var newAddresses = addresses.OrderBy(x => rnd.Next()).ToArray();
      // A count of 1 means a single Signal releases Wait, coming either from the first success or
      // from the check that completes the batch; later Signal calls throw on the zero count and
      // are swallowed in OnServerCheckFinished.
      var countdownEvent = new CountdownEvent(1);

      var accessibbleIndex = -1;
      var totalChecked = 0;

      for (var i = 0; i < newAddresses.Length && i < MaxAddressCheckArrayCapacity; i++)
      {
        // Copying the loop variable gives each thread its own index; a closure over i would see
        // later increments instead.
        var counter = i;

        new Thread(() =>
        {
          var isAccessible = IsAccessible(newAddresses[counter]);

          // Recording the index, incrementing the count and signalling all happen under one lock,
          // so each finished check is counted exactly once.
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

      // Wait returns after the first success, but threads still probing can overwrite
      // accessibbleIndex with another reachable index before the lock below is taken.
      countdownEvent.Wait();

      lock (locker)
      {
        // An index of -1 means no check succeeded before the event was released.
        return accessibbleIndex < 0 ? string.Empty : newAddresses[accessibbleIndex];
      }
    }

    /// <summary>
    /// Signals on any success with an in-range index, and otherwise only once totalChecked reaches
    /// the address count or the cap of 20. For example, with 30 failing addresses only 20 threads
    /// start, and the 20th finished check signals because 20 &gt;= 20.
    /// </summary>
    private static void OnServerCheckFinished(CountdownEvent countdownEvent, int addressesArrayLength, int index,
      bool isAccessible, int totalChecked)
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
      }
      else
      {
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
    }

    /// <summary>
    /// Returns true only when GET /ping yields JSON whose answer value equals pong; an empty body,
    /// a non-JSON body or a network error all give false.
    /// </summary>
    private static bool IsAccessible(string address)
    {
      var isValid = false;

      var requestService = new NetworkService();
      try
      {
        var responseString = requestService.SendRequest(NetworkService.CreateDomainUrl(address, "/ping"),
          HttpMethod.Get);
        
        if (string.IsNullOrWhiteSpace(responseString))
        {
          return false;
        }
        
        JToken token;
        // Both the key lookup and the value comparison below ignore case.
        JObject.Parse(responseString).TryGetValue(JsonKeyAnswer, StringComparison.CurrentCultureIgnoreCase, out token);

        if (token != null)
        {
          isValid = string.Compare(token.ToObject<string>(), JsonValueCorrectAnswer,
                      StringComparison.CurrentCultureIgnoreCase) == 0;
        }
      }
      catch
      {
      }

      return isValid;
    }
  }
}
