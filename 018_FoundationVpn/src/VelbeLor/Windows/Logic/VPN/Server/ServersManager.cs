/*
 * Builds the VPN server catalogue from the servers configuration JSON and serves lookups through
 * one lazily created singleton. UpdateList runs once from the constructor and can be called again.
 * It clears the shared static lists and refills them in a fixed order: names of active free
 * servers, then Server objects from the premium sections, then the selectable premium locations,
 * whose ids only resolve against servers already loaded. A database query named in an entry can
 * switch that entry off. The GetPremiumServer overloads pick a server by name position or by the
 * chosen auto location, under the same lock as the rebuild.
 */
using Foundation.Vpn.VelbeLor.Configuration;
using Foundation.Vpn.VelbeLor.Location;
using Foundation.Vpn.VelbeLor.Services;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
    internal class ServersManager
  {
    private static ServersManager _instance;
    /// <summary>
    /// _lock only guards creation of the singleton. _lockServers makes a rebuild and the server
    /// lookups exclusive, so a lookup never sees half-cleared lists.
    /// </summary>
    private static readonly object _lock = new object();
    private static readonly object _lockServers = new object();
    /// <summary>
    /// Static and shared by all callers. It is filled in JSON order, PremiumServers before
    /// PremiumAutoServers, and within an entry Local_IP, Local_UDP, Pub_TCP, then Pub_UDP; that
    /// order decides which server FirstOrDefault returns.
    /// </summary>
    public static List<Server> ListServers = new List<Server>();
    /// <summary>
    /// Holds the Server_Name values of active FreeServers entries. Its positions are the turn
    /// indexes of GetPremiumServer(bool, int), and its contents filter the other overload.
    /// </summary>
    public static List<string> ListVpnNames = new List<string>();
    public List<VirtualLocation> LstFreeVirtualLocations;
    public List<VirtualLocation> LstPremiumVirtualLocations;
    /// <summary>
    /// Null means GetPremiumServer(bool) takes the first match; when set, only the server whose Id
    /// equals this location's Code qualifies.
    /// </summary>
    private VirtualLocation SelectedAutoLocation;

    public static ServersManager GetInstance()
    {
      lock (ServersManager._lock)
        return ServersManager._instance ?? (ServersManager._instance = new ServersManager());
    }

    private ServersManager()
    {
      this.LstFreeVirtualLocations = new List<VirtualLocation>();
      this.LstPremiumVirtualLocations = new List<VirtualLocation>();
      this.UpdateList();
    }

    public void UpdateSelectedAutoLocation(VirtualLocation e) => this.SelectedAutoLocation = e;

    public void UpdateList()
    {
      lock (ServersManager._lockServers)
      {
        this.LstPremiumVirtualLocations.Clear();
        ServersManager.ListServers.Clear();
        ServersManager.ListVpnNames.Clear();
        // Works on a deep clone, so the merges and reads below cannot alter the configuration
        // manager's own object.
        JObject json = (JObject) ConfigurationManager.GetInstance().GetConfigData(ConfigFilesType.ServersConfig).DeepClone();
        // Order matters: UpdateServersFromJson keeps only ids found in ListServers, so the premium
        // sections must be loaded first.
        this.UpdateFreeLocationsFromJson(json);
        this.UpdatePremiumLocationFromJson(json);
        this.UpdateServersFromJson(json);
      }
    }

    private void UpdateServersFromJson(JObject json)
    {
      JObject jobject = (JObject) json.GetValue("Servers");
      if (jobject == null)
        return;
      List<string> list1 = jobject.GetValue("AvailableServers").Children().Select<JToken, string>((Func<JToken, string>) (x => x.ToObject<string>())).ToList<string>();
      // Keeps AvailableServers ids that match a loaded server's Id and makes each a location with
      // no children. It then drops auto entries: Code or Title exactly "auto", or a title
      // containing "autoserver" in any case. This assigns a new list, so the Clear in UpdateList
      // only has an effect when the Servers section is missing.
      this.LstPremiumVirtualLocations = list1.Where<string>((Func<string, bool>) (x => ServersManager.ListServers.Any<Server>((Func<Server, bool>) (y => y.Id == x)))).Select<string, VirtualLocation>((Func<string, VirtualLocation>) (x =>
      {
        string vpnName = x;
        Server server = ServersManager.ListServers.First<Server>((Func<Server, bool>) (y => y.Id == vpnName));
        return new VirtualLocation(server.Title, server.Id, server.Flag, null);
      })).Where<VirtualLocation>((Func<VirtualLocation, bool>) (x => !string.Equals(x.Code, "auto") && !string.Equals(x.Title, "auto") && !x.Title.ToLowerInvariant().Contains("autoserver"))).ToList<VirtualLocation>();
      // Walking CustomLocations backwards and inserting at index 0 leaves them in JSON order ahead
      // of the single servers. For entries A, B: B goes in first, then A is placed in front of it.
      foreach (JObject jobject1 in jobject.GetValue("CustomLocations").Reverse<JToken>())
      {
        if (jobject1 != null)
        {
          string str1 = jobject1.GetValue("Title").ToObject<string>();
          string str2 = jobject1.GetValue("Flag").ToObject<string>();
          List<VirtualLocation> list2 = jobject1.GetValue("AvailableServers").Children().Select<JToken, string>((Func<JToken, string>) (x => x.ToObject<string>())).ToList<string>().Where<string>((Func<string, bool>) (x => ServersManager.ListServers.Any<Server>((Func<Server, bool>) (y => y.Id == x)))).Select<string, VirtualLocation>((Func<string, VirtualLocation>) (x =>
          {
            string vpnName = x;
            Server server = ServersManager.ListServers.First<Server>((Func<Server, bool>) (y => y.Id == vpnName));
            return new VirtualLocation(server.Title, server.Id, server.Flag, null);
          })).Where<VirtualLocation>((Func<VirtualLocation, bool>) (x => !string.Equals(x.Code, "auto") && !string.Equals(x.Title, "auto") && !x.Title.ToLowerInvariant().Contains("autoserver"))).ToList<VirtualLocation>();
          // A custom location has an empty code and carries its filtered servers as children.
          VirtualLocation virtualLocation = new VirtualLocation(str1, string.Empty, str2, list2);
          this.LstPremiumVirtualLocations.Insert(0, virtualLocation);
        }
      }
    }

    private void UpdatePremiumLocationFromJson(JObject json)
    {
      this.UpdatePremiumLocationServerFromJson(json);
      this.UpdatePremiumLocationAutoServerFromJson(json);
    }

    private void UpdatePremiumLocationServerFromJson(JObject json)
    {
      // Entries here get IsPremium false, while those under PremiumAutoServers get true.
      this.UpdatePremiumLocationFromJson(json["PremiumServers"], false);
    }

    private void UpdatePremiumLocationAutoServerFromJson(JObject json)
    {
      this.UpdatePremiumLocationFromJson(json["PremiumAutoServers"], true);
    }

    private void UpdatePremiumLocationFromJson(JToken token, bool isPremium)
    {
      foreach (JToken jtoken in (IEnumerable<JToken>) token)
      {
        if (ServersManager.IsActive((JObject) jtoken, "FreeLinkAutoActivateSeconds"))
        {
          JObject jobject = (JObject) jtoken["Local_IP"];
          if (jobject != null && jobject.HasValues)
          {
            // Combines the entry's own properties and those of its Local_IP object into one flat
            // object for the builder.
            Server server = ServerBuilders.LocalIp.FromJson(new JObject((object) jtoken.Concat<JToken>((IEnumerable<JToken>) jobject)));
            server.IsPremium = isPremium;
            ServersManager.ListServers.Add(server);
          }
          jobject = (JObject) jtoken["Local_UDP"];
          if (jobject != null && jobject.HasValues)
          {
            Server server = ServerBuilders.LocalUdp.FromJson(new JObject((object) jtoken.Concat<JToken>((IEnumerable<JToken>) jobject)));
            server.IsPremium = isPremium;
            ServersManager.ListServers.Add(server);
          }
          jobject = (JObject) jtoken["Pub_TCP"];
          if (jobject != null && jobject.HasValues)
          {
            // A null result moves straight to the next entry, so this entry's Pub_UDP block is not
            // checked either, unlike the null check in the Pub_UDP branch.
            JToken jToken = this.GetAvailableJToken(jtoken, jobject);
            if (jToken == null)
              continue;
            Server server = ServerBuilders.PublicTcp.FromJson((JObject) jToken);
            server.IsPremium = isPremium;
            ServersManager.ListServers.Add(server);
          }
          jobject = (JObject) jtoken["Pub_UDP"];
          if (jobject != null && jobject.HasValues)
          {
            JToken availableJtoken = this.GetAvailableJToken(jtoken, jobject);
            if (availableJtoken != null)
            {
              Server server = ServerBuilders.PublicUdp.FromJson((JObject) availableJtoken);
              server.IsPremium = isPremium;
              ServersManager.ListServers.Add(server);
            }
          }
        }
      }
    }

    private JToken GetAvailableJToken(JToken main, JToken token)
    {
      JToken subAvailableToken = ServerTokenHelper.GetSubAvailableToken(token);
      // Uses the same flattening as the local variants, but with the sub-token chosen by
      // ServerTokenHelper, and returns null when that yields none.
      return subAvailableToken == null ? (JToken) null : (JToken) new JObject((object) main.Concat<JToken>((IEnumerable<JToken>) subAvailableToken));
    }

    private void UpdateFreeLocationsFromJson(JObject json)
    {
      foreach (JToken jtoken in (IEnumerable<JToken>) json.GetValue("FreeServers"))
      {
        if (ServersManager.IsActive((JObject) jtoken, "FreeLinkAutoActivateSeconds"))
          ServersManager.ListVpnNames.Add(((JObject) jtoken).GetValue("Server_Name").ToObject<string>());
      }
    }

    public static bool IsActive(JObject json, string tagActivate)
    {
      bool flag = false;
      JToken token;
      // Matches the tag name ignoring case, then runs its string value as a database query.
      if (json.TryGetValue(tagActivate, StringComparison.CurrentCultureIgnoreCase, out token))
        flag = ServiceFactory.GetDatabaseService().ExecuteQuery(token.Value<string>());
      // An entry without the tag counts as active; with the tag, it is active only when the query
      // returns true.
      return token == null || flag;
    }

    public Server GetPremiumServer(bool isPremium, int turn)
    {
      lock (ServersManager._lockServers)
      {
        // turn indexes ListVpnNames, and anything outside 0..Count-1 returns null. With three
        // names, turn 3 gives null.
        if (turn < 0 || turn >= ServersManager.ListVpnNames.Count)
          return (Server) null;
        // This name comparison ignores case, whereas the List.Contains check in the other overload
        // is case-sensitive.
        return ServersManager.ListServers.Where<Server>((Func<Server, bool>) (server => server != null && server.IsPremium == isPremium && server.GetVpnLibName().Equals(ServersManager.ListVpnNames[turn], StringComparison.CurrentCultureIgnoreCase))).FirstOrDefault<Server>();
      }
    }

    public Server GetPremiumServer(bool isPremium)
    {
      lock (ServersManager._lockServers)
      {
        IEnumerable<Server> source = ServersManager.ListServers.Where<Server>((Func<Server, bool>) (x => x.IsPremium == isPremium)).Where<Server>((Func<Server, bool>) (x => ServersManager.ListVpnNames.Contains(x.GetVpnLibName())));
        // If a location is selected but no candidate's Id equals its Code, the result is null
        // rather than the first candidate.
        return this.SelectedAutoLocation == null ? source.FirstOrDefault<Server>() : source.Where<Server>((Func<Server, bool>) (x => string.Equals(x.Id, this.SelectedAutoLocation.Code))).FirstOrDefault<Server>();
      }
    }
  }
}
