/*
 * Builds and holds the shared catalogue of VPN servers and selectable locations from the servers
 * configuration. One lazily created instance loads everything when it is constructed. LoadServers
 * clears the lists, copies the configuration, and then fills library names, servers and static
 * locations in that order, because the static locations only keep ids that match a loaded server.
 * Servers and LibNames are static, so every caller sees the same lists. Reloads and both lookup
 * methods lock the same object, so a lookup waits for a reload in progress to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velbelor.Windows.Logic.Configuration;
using Velbelor.Windows.Logic.Location;
using Velbelor.Windows.Logic.Services;
using Velbelor.Windows.Logic.VPN.Server;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Helpers
{
    internal class ServerManager
    {
        private static ServerManager _instance;

        /// <summary>
        /// ForInstance guards only the creation of the single instance, while ForServers guards
        /// reloading and the server lookups.
        /// </summary>
        private static readonly object ForInstance = new object();
        private static readonly object ForServers = new object();

        public static List<Server.Server> Servers = new List<Server.Server>();
        public static List<string> LibNames = new List<string>();
        public List<VirtualLocation> Locations = new List<VirtualLocation>();
        public List<VirtualLocation> StaticLocations = new List<VirtualLocation>();
        /// <summary>
        /// When this is set, the lookup without a turn index returns only a server whose Id equals
        /// this location's Code; when it is null, that lookup takes the first match.
        /// </summary>
        private VirtualLocation savedVirtualLocation;

        public static ServerManager GetInstance()
        {
            lock (ForInstance)
            {
                // Creating the instance inside the lock yields one instance even when several
                // threads make the first call at once, and the constructor loads the servers
                // during that call.
                return _instance ?? (_instance = new ServerManager());
            }
        }

        private ServerManager()
        {
            Locations = new List<VirtualLocation>();
            StaticLocations = new List<VirtualLocation>();
            LoadServers();
        }

        public void SetSavedVirtualLocation(VirtualLocation location)
        {
            savedVirtualLocation = location;
        }

        public void LoadServers()
        {
            lock (ForServers)
            {
                StaticLocations.Clear();
                Servers.Clear();
                LibNames.Clear();

                // Works on a deep copy, so the merging and parsing below never alter the
                // configuration's own token tree.
                var jToken = (JObject)((JToken)ConfigurationManager.GetInstance()
                    .GetConfigData(ConfigFilesType.ServersConfig)).DeepClone();

                GetSupportlibs(jToken);
                GetServers(jToken);
                GetStaticLocation(jToken);
            }
        }


        private void GetStaticLocation(JObject jToken)
        {
            // A missing section returns here with StaticLocations already cleared, which leaves it
            // empty.
            var staticLocations = (JObject)jToken.GetValue(Constants.SvpnServersJsonKeys.StaticLocation);
            if (staticLocations == null) return;

            var regions = staticLocations.GetValue(Constants.SvpnServersJsonKeys.Regions).Children()
                .Select(x => x.ToObject<string>()).ToList();

            // Each region id becomes a location built from the first server with that Id, using
            // its Title, its Id as Code and its Flag. Ids with no loaded server are dropped, as
            // are optimal, closest and server-name entries. Non-premium servers are loaded first,
            // so they win when ids repeat.
            StaticLocations = regions.Where(x => Servers.Any(y => y.Id == x)).Select(x =>
            {
                var server = Servers.First(y => y.Id == x);
                return new VirtualLocation(server.Title, server.Id, server.Flag, null);
            }).Where(x => !string.Equals(x.Code, Constants.LocationConstants.Optimal) &&
                          !string.Equals(x.Title, Constants.LocationConstants.Closest) &&
                          !x.Title.ToLowerInvariant().Contains(Constants.LocationConstants.ServerName)).ToList();

            // Countries are walked in reverse and each one is inserted at index 0, so they keep
            // their configured order ahead of the regions. For countries A and B: B is inserted
            // first, giving [B, regions], then A, giving [A, B, regions].
            foreach (JObject item in staticLocations.GetValue(Constants.SvpnServersJsonKeys.Countries).Reverse())
            {
                if (item == null) continue;
                var title = item.GetValue(Constants.SvpnServersJsonKeys.Name).ToObject<string>();
                var countryCode = item.GetValue(Constants.SvpnServersJsonKeys.CountryCode).ToObject<string>();
                var countryRegions = item.GetValue(Constants.SvpnServersJsonKeys.Regions)
                    .Children()
                    .Select(x => x.ToObject<string>())
                    .Where(x => Servers.Any(y => y.Id == x))
                    .Select(x =>
                    {
                        var server = Servers.First(y => y.Id == x);
                        return new VirtualLocation(server.Title, server.Id, server.Flag, null);
                    })
                    .Where(x =>
                        !string.Equals(x.Code, Constants.LocationConstants.Optimal) &&
                        !string.Equals(x.Title, Constants.LocationConstants.Closest) &&
                        !x.Title.ToLowerInvariant().Contains(Constants.LocationConstants.ServerName))
                    .ToList();
                // A country is a group entry with an empty Code, its country code in the flag
                // position and its filtered regions as children, which may be an empty list.
                var country = new VirtualLocation(title, string.Empty, countryCode, countryRegions);

                StaticLocations.Insert(0, country);
            }
        }

        private void GetServers(JObject jToken)
        {
            // Non-premium servers are added before premium ones, so First and FirstOrDefault
            // searches over Servers meet them first.
            LoadNonPremiumServers(jToken);
            LoadPremiumServers(jToken);
        }

        private void LoadPremiumServers(JObject jToken)
        {
            LoadServersExtern(jToken[Constants.SvpnServersJsonKeys.PremiumServers], true);
        }

        private void LoadNonPremiumServers(JObject jToken)
        {
            LoadServersExtern(jToken[Constants.SvpnServersJsonKeys.Servers], false);
        }

        /// <summary>
        /// Each entry can hold up to four protocol sub-objects. Each non-empty sub-object is merged
        /// with the entry's own properties and parsed into a separate Server tagged with isPremium.
        /// </summary>
        private void LoadServersExtern(JToken servers, bool isPremium)
        {
            foreach (var serversList in servers)
            {
                // When the type check fails, the whole entry and all its protocol sub-objects are
                // skipped.
                if (IsSvpnSupported((JObject)serversList, Constants.SvpnServersJsonKeys.ServerType))
                {
                    var baseServer = (JObject)serversList[(string)Constants.SvpnServersJsonKeys.BaseServer];
                    if (baseServer != null && baseServer.HasValues)
                    {
                        var server = JsonParser.BaseServerParser.ParseJsonToServer(new JObject(serversList.Concat(baseServer)));
                        server.IsPremium = isPremium;
                        Servers.Add(server);
                    }
                    var ikev2Server = (JObject)serversList[(string)Constants.SvpnServersJsonKeys.Ikev2Server];
                    if (ikev2Server != null && ikev2Server.HasValues)
                    {
                        var server = JsonParser.Ikev2ServerParser.ParseJsonToServer(new JObject(serversList.Concat(ikev2Server)));
                        server.IsPremium = isPremium;
                        Servers.Add(server);
                    }
                    var liteServer = (JObject)serversList[(string)Constants.SvpnServersJsonKeys.LiteServer];
                    if (liteServer != null && liteServer.HasValues)
                    {
                        var liteServers = Collect(serversList, liteServer);
                        // This continue also skips the lite IKEv2 sub-object of the same entry
                        // when no common data is found.
                        if (liteServers == null) continue;

                        var server = JsonParser.LiteServerParser.ParseJsonToServer((JObject)liteServers);
                        server.IsPremium = isPremium;
                        Servers.Add(server);
                    }
                    var liteIkev2Server = (JObject)serversList[(string)Constants.SvpnServersJsonKeys.LiteIkev2Server];
                    if (liteIkev2Server != null && liteIkev2Server.HasValues)
                    {
                        var liteStreamingServers = Collect(serversList, liteIkev2Server);
                        if (liteStreamingServers == null) continue;

                        var server = JsonParser.LiteIkev2ServerParser.ParseJsonToServer((JObject)liteStreamingServers);
                        server.IsPremium = isPremium;
                        Servers.Add(server);
                    }
                }
            }
        }

        /// <summary>
        /// Merges the entry's properties with the common part that CollectCommon extracts from the
        /// sub-object, and returns null when there is none so that the caller can skip it.
        /// </summary>
        private JToken Collect(JToken serversList, JToken baseServer)
        {
            var common = ServerJsonHelper.CollectCommon(baseServer);
            if (common != null)
            {
                return new JObject(serversList.Concat(common));
            }
            return null;
        }
        private void GetSupportlibs(JObject jToken)
        {
            foreach (var value in jToken.GetValue(Constants.SvpnServersJsonKeys.SupportedLibs))
            {
                if (IsSvpnSupported((JObject)value, Constants.SvpnServersJsonKeys.ServerType))
                {
                    LibNames.Add(((JObject)value).GetValue(Constants.SvpnServersJsonKeys.LibName).ToObject<string>());
                }
            }
        }

        /// <summary>
        /// Returns true when the key is absent, because temp stays null. When the key is present,
        /// which is matched ignoring case in the current culture, its string value is run through
        /// the database service's ExecuteQuery and that result decides.
        /// </summary>
        public static bool IsSvpnSupported(JObject jsvpnServer, string jsonKey)
        {
            JToken temp;
            var hasActiveProtocol = false;
            if (jsvpnServer.TryGetValue(jsonKey, StringComparison.CurrentCultureIgnoreCase, out temp))
            {
                hasActiveProtocol = ServiceFactory.GetDatabaseService().ExecuteQuery(temp.Value<string>());
            }

            return temp == null || hasActiveProtocol;
        }

        public Server.Server GetServerByVirtualLocation(bool isPremium, int turn)
        {
            lock (ForServers)
            {
                // turn indexes LibNames. A value out of range returns null instead of throwing.
                // Otherwise the method returns the first server with the requested premium flag
                // whose library name equals LibNames[turn], ignoring case.
                if (turn < 0 || turn >= LibNames.Count) return null;

                return Servers.Where(server => server != null && server.IsPremium == isPremium &&
                                           server.GetVpnLibName().Equals(LibNames[turn],
                                               StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }
        }

        public Server.Server GetServerByVirtualLocation(bool isPremium)
        {
            lock (ForServers)
            {
                // Keeps only servers with the requested premium flag whose library name appears in
                // LibNames, compared with the list's default equality.
                var servers = Servers.Where(x => x.IsPremium == isPremium).Where(server => LibNames.Contains(server.GetVpnLibName()));

                if (savedVirtualLocation != null)
                {
                    // There is no fallback here: when no server has the saved location's Code as
                    // its Id, the result is null.
                    return servers.Where(x => string.Equals(x.Id, savedVirtualLocation.Code)).FirstOrDefault();
                }
                return servers.FirstOrDefault();
            }
        }
    }
}
