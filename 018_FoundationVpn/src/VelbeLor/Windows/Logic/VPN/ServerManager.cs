/*
 * Builds the process-wide server catalogue from the servers configuration. A lazily created
 * singleton parses on construction. Parse clears the shared lists, deep-clones the config, then
 * fills protocols, servers and virtual locations in that order, because locations are built from
 * parsed servers. Entries and protocols are kept only when their optional condition passes, which
 * the database service evaluates as a query. The GetDefaultServer overloads pick from the result
 * under the same lock Parse holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velbelor.Windows.Logic.VPN.Server;
using Foundation.Vpn.VelbeLor.Configuration;
using Foundation.Vpn.VelbeLor.Location;
using Foundation.Vpn.VelbeLor.Services;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN
{
    internal class ServerManager
    {
        const string JsonKeyVl = "view";
        public const string JsonKeyFreeServers = "free-servers";
        public const string JsonKeyPremiumServers = "premium-servers";
        public const string JsonKeyOvpnTcp = "ovpntcp";
        public const string JsonKeyOvpnUdp = "ovpnudp";
        public const string JsonKeyOvpnTcpAntiBlock = "ovpntcp-antiblk";
        public const string JsonKeyOvpnUdpAntiBlock = "ovpnudp-antiblk";
        public const string JsonKeyProtocols = "protocols";
        public const string JsonKeyProtocolCondition = "condition";
        public const string JsonKeyProtocolname = "protocol";
        public const string PremiumDefaultServerId = "10001";
        public const string FreeDefaultServerId = "20001";

        private static ServerManager _serverManager;
        private static readonly object Locker = new object();
        private static readonly object ParseLocker = new object();
        /// <summary>
        /// Static and public, so all callers share these lists; Parse clears and refills them in
        /// place.
        /// </summary>
        public static List<Server.Server> Servers = new List<Server.Server>();
        public static List<string> ValidatedProtocols = new List<string>();

        /// <summary>
        /// Set by SetVirtualLocation and read only by the one-argument GetDefaultServer.
        /// </summary>
        private VirtualLocation _currentLocation;

        public static ServerManager GetInstance()
        {
            lock (Locker)
            {
                // Created on first call under Locker; that caller also pays for the initial Parse.
                return _serverManager ?? (_serverManager = new ServerManager());
            }
        }

        public List<VirtualLocation> FreeLocations = new List<VirtualLocation>();
        public List<VirtualLocation> VirtualLocations = new List<VirtualLocation>();

        private ServerManager()
        {
            Parse();
        }

        public void SetVirtualLocation(VirtualLocation location)
        {
            _currentLocation = location;
        }

        public void Parse()
        {
            lock (ParseLocker)
            {
                VirtualLocations.Clear();
                Servers.Clear();
                ValidatedProtocols.Clear();

                // DeepClone keeps the in-place edits to anti-block entries out of the
                // configuration data itself.
                JObject root =
                    (JObject)((JToken)ConfigurationManager.GetInstance().GetConfigData(ConfigFilesType.ServersConfig))
                    .DeepClone();

                // Order matters: ParseVirtualLocations keeps only ids already present in Servers.
                ParseProtocols(root);
                ParseServers(root);
                ParseVirtualLocations(root);
            }
        }

        private void ParseVirtualLocations(JObject rootObject)
        {
            // Without a view object, VirtualLocations stays the empty list cleared in Parse.
            JObject vl = (JObject)rootObject.GetValue(JsonKeyVl);
            if (vl == null) return;
            var vlLocations =
                vl.GetValue("locations").Children().Select(x => x.ToObject<string>()).ToList();

            // Each id maps to the earliest-added server with that Id, in ParseServers order; ids
            // with no server are skipped. Locations coded OP, titled "Optimal Location" or
            // containing "optimal" in any case are dropped.
            VirtualLocations = vlLocations
                .Where(x => Servers.Any(y => y.Id == x))
                .Select(x =>
                {
                    var server = Servers.First(y => y.Id == x);
                    return new VirtualLocation(server.Title, server.Id, server.Flag, null);
                }).Where(x => !string.Equals(x.Code, "OP") &&
                              !string.Equals(x.Title, "Optimal Location") &&
                              !x.Title.ToLowerInvariant().Contains("optimal")).ToList();

            // Categories are reversed and each is inserted at the front, so they end up ahead of
            // the plain locations in config order. For example, [A, B] inserts B, then A, giving
            // A, B, then the locations. A category has an empty code and holds its filtered
            // servers as children.
            var categories = vl.GetValue("categories").Reverse();
            foreach (JObject category in categories.Where(x => x != null))
            {
                var locationTitle = category.GetValue("title").ToObject<string>();
                var flagCode = category.GetValue("flag").ToObject<string>();

                var locations = category.GetValue("locations").Children().Select(x => x.ToObject<string>()).ToList()
                    .Where(x => Servers.Any(y => y.Id == x))
                    .Select(x =>
                    {
                        var server = Servers.First(y => y.Id == x);
                        return new VirtualLocation(server.Title, server.Id, server.Flag, null);
                    }).Where(x => !string.Equals(x.Code, "OP") &&
                                  !string.Equals(x.Title, "Optimal Location") &&
                                  !x.Title.ToLowerInvariant().Contains("optimal")).ToList();

                var virtualLocationByCategory = new VirtualLocation(locationTitle, string.Empty, flagCode, locations);
                VirtualLocations.Insert(0, virtualLocationByCategory);
            }
        }

        private void ParseServers(JObject serverRootObject)
        {
            // Free servers are parsed before premium ones, so they come first in Servers and win
            // in FirstOrDefault lookups.
            ParseFreeServers(serverRootObject);
            ParsePremiumServers(serverRootObject);
        }

        private void ParseFreeServers(JObject serversObject)
        {
            ParseServers(serversObject[JsonKeyFreeServers], false);
        }

        private void ParsePremiumServers(JObject serversObject)
        {
            ParseServers(serversObject[JsonKeyPremiumServers], true);
        }

        private void ParseServers(JToken serversToken, bool isPremium)
        {
            foreach (JToken server in serversToken)
            {
                // An entry whose condition fails is skipped whole, with none of its protocols
                // added.
                if (!CheckConditionOfObject((JObject)server, JsonKeyProtocolCondition)) continue;

                //OVPN TCP/UDP servers
                JObject ovpnServer = (JObject)server[JsonKeyOvpnTcp];
                if (ovpnServer != null && ovpnServer.HasValues)
                {
                    // Merges the entry's own properties with the protocol sub-object's, so shared
                    // and protocol fields reach one Initialize call. A sub-object key that repeats
                    // an outer key makes the JObject constructor throw.
                    var srv = OvpnTcpServer.Initialize(new JObject(server.Concat(ovpnServer)));
                    srv.IsPremium = isPremium;
                    Servers.Add(srv);
                }

                ovpnServer = (JObject)server[JsonKeyOvpnUdp];
                if (ovpnServer != null && ovpnServer.HasValues)
                {
                    var srv = OvpnUdpServer.Initialize(new JObject(server.Concat(ovpnServer)));
                    srv.IsPremium = isPremium;
                    Servers.Add(srv);
                }

                //Ovpn Antiblock servers
                ovpnServer = (JObject)server[JsonKeyOvpnUdpAntiBlock];
                if (ovpnServer != null && ovpnServer.HasValues)
                {
                    var prcServer = PrepareServerObject(server, ovpnServer);
                    // A failed preparation skips the rest of this entry, including its TCP
                    // anti-block sub-object.
                    if (prcServer == null) continue;

                    Velbelor.Windows.Logic.VPN.Server.Server svr = AntiBlockOvpnUdpServer.Initialize((JObject) prcServer);
                    svr.IsPremium = isPremium;
                    Servers.Add(svr);
                }

                ovpnServer = (JObject)server[JsonKeyOvpnTcpAntiBlock];
                if (ovpnServer != null && ovpnServer.HasValues)
                {
                    var prcServer = PrepareServerObject(server, ovpnServer);
                    // Here a failed preparation drops only this sub-object.
                    if (prcServer != null)
                    {
                        Velbelor.Windows.Logic.VPN.Server.Server srv = AntiBlockOvpnTcpServer.Initialize((JObject)prcServer);
                        srv.IsPremium = isPremium;
                        Servers.Add(srv);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows the child's ips groups to one list, then merges it with the entry. Returns null
        /// when narrowing fails, so callers skip it.
        /// </summary>
        private JToken PrepareServerObject(JToken root, JToken child)
        {
            var prcssdChild = AntiBlockHelper.PrepareJTokenForAntiBlock(child);
            if (prcssdChild != null)
                return new JObject(root.Concat(prcssdChild));

            return null;
        }

        private void ParseProtocols(JObject serverRootObject)
        {
            // The list order follows the config and is what turn indexes. A missing protocols key
            // makes this loop throw.
            foreach (JToken protocol in serverRootObject.GetValue(JsonKeyProtocols))
            {
                if (CheckConditionOfObject((JObject)protocol, JsonKeyProtocolCondition))
                {
                    ValidatedProtocols.Add(((JObject)protocol).GetValue(JsonKeyProtocolname).ToObject<string>());
                }
            }
        }

        /// <summary>
        /// A missing condition key, matched ignoring case, always passes. Otherwise the condition's
        /// string value goes to the database service and its boolean result decides. Exceptions
        /// from that service reach the caller.
        /// </summary>
        public static bool CheckConditionOfObject(JObject rootJObject, string conditionKeyName)
        {
            rootJObject.TryGetValue(conditionKeyName, StringComparison.CurrentCultureIgnoreCase, out JToken resultToken);
            bool isSql = false;
            if (resultToken != null)
            {
                isSql = ServiceFactory.GetDatabaseService()
                    .ExecuteQuery(resultToken.Value<string>());
            }

            return (resultToken == null) || isSql;
        }

        /// <summary>
        /// turn selects a protocol by position in ValidatedProtocols. With two validated protocols,
        /// turns 0 and 1 look up those protocols and turn 2 returns null. The name match ignores
        /// case and yields the first suitable server in Servers order, or null.
        /// </summary>
        public Server.Server GetDefaultServer(bool isPremium, int turn)
        {
            lock (ParseLocker)
            {
                if (turn < 0 || turn >= ValidatedProtocols.Count) return null;

                return Servers.Where(server => server != null && server.IsPremium == isPremium &&
                                               server.GetVpnLibName()
                                                   .Equals(ValidatedProtocols[turn],
                                                       System.StringComparison.CurrentCultureIgnoreCase))
                    .FirstOrDefault();
            }
        }

        public Server.Server GetDefaultServer(bool isPremium)
        {
            lock (ParseLocker)
            {
                // Keeps servers of the requested tier whose library name is validated. Contains
                // compares exactly here, unlike the case-insensitive turn overload.
                var serversToChoose = Servers.Where(x => x.IsPremium == isPremium)
                    .Where(x => ValidatedProtocols.Contains(x.GetVpnLibName()));

                // With a location set, only the server whose Id equals its Code is returned, or
                // null; otherwise it returns the first candidate.
                if (_currentLocation != null)
                {
                    return serversToChoose.Where(x => string.Equals(x.Id, _currentLocation.Code)).FirstOrDefault();
                }
                else
                {
                    return serversToChoose.FirstOrDefault();
                }
            }
        }
    }
}
