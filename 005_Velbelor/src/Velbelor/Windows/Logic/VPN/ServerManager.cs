/*
 * Builds the in-memory list of VPN servers and the ordered list of allowed protocol names from the
 * servers configuration, keeping both in static lists that all callers share. The singleton's
 * constructor runs Parse, which clears and refills both lists under ParseLocker from a deep copy
 * of the configuration. Each configuration entry can yield up to four servers, one per protocol
 * section. An entry or protocol is kept only when its condition query passes. Both
 * GetDefaultServer overloads read the lists under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velbelor.Windows.Logic.Configuration;
using Velbelor.Windows.Logic.Database;
using Velbelor.Windows.Logic.VPN.Server;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN
{
  internal class ServerManager
  {
    /// <summary>
    /// Guards only singleton creation; ParseLocker separately guards rebuilding and reading the
    /// lists.
    /// </summary>
    private static readonly object Locker = new object();
    private static readonly object ParseLocker = new object();

    #region Public Fields

    /// <summary>
    /// Rebuilt only inside Parse under ParseLocker, with free servers first and premium servers
    /// after them.
    /// </summary>
    public static List<Server.Server> Servers = new List<Server.Server>();

    /// <summary>
    /// Protocol names in configuration order; the turn argument of GetDefaultServer indexes this
    /// list, and index 0 is the protocol used for the fixed default server.
    /// </summary>
    public static List<string> ValidatedProtocols = new List<string>();

    #endregion Public Fields

    #region Private Fields

    private static ServerManager _serverManager = null;

    #endregion Private Fields

    #region Public Constructors

    /// <summary>
    /// Get the singleton object of ServerManager
    /// </summary>
    /// <returns>singleton object</returns>
    public static ServerManager GetInstance()
    {
      lock (Locker)
      {
        // Lazy creation under Locker, so concurrent first calls build a single instance and the
        // first caller pays for the initial Parse.
        return _serverManager ?? (_serverManager = new ServerManager());
      }
    }

    #endregion Public Constructors

    #region Private Constructors

    private ServerManager()
    {
      Parse();
    }

    #endregion Private Constructors

    #region Public Methods

    /// <summary>
    /// Clearing happens first, so a parse that throws midway leaves partially filled lists.
    /// </summary>
    public void Parse()
    {
      lock (ParseLocker)
      {
        Servers.Clear();
        ValidatedProtocols.Clear();

        // Working on a deep copy matters because the anti-block preparation rewrites ips objects
        // in place.
        var serverRootObject =
          (JObject)ConfigurationManager.GetInstance().GetConfigData(ConfigFilesType.ServersConfig).DeepClone();

        ParseServers(serverRootObject);
        ParseProtocols(serverRootObject);
      }
    }

    private void ParseServers(JObject serverRootObject)
    {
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

    /// <summary>
    /// Each section is merged by building a new JObject from the entry's own properties followed by
    /// the section's properties, so section keys must not repeat the entry's keys.
    /// </summary>
    private void ParseServers(JToken serversToken, bool isPremium)
    {
      foreach (var server in serversToken)
      {
        // A missing condition key counts as passing; a failing condition skips all servers of the
        // entry.
        if (!CheckConditionOfObject(server as JObject, JsonKeyProtocolCondition)) continue;
        
        var ovpnTcp = server[JsonKeyOvpnTcp] as JObject;
        if (ovpnTcp != null && ovpnTcp.HasValues)
        {
          var ovpnTcpServer = OvpnTcpServer.Initialize(new JObject(server.Concat(ovpnTcp)));
          ovpnTcpServer.IsPremium = isPremium;
          Servers.Add(ovpnTcpServer);
        }

        var ovpnUdp = server[JsonKeyOvpnUdp] as JObject;
        if (ovpnUdp != null && ovpnUdp.HasValues)
        {
          var ovpnUdpServer = OvpnUdpServer.Initialize(new JObject(server.Concat(ovpnUdp)));
          ovpnUdpServer.IsPremium = isPremium;
          Servers.Add(ovpnUdpServer);
        }

        var ovpnUdpantiblock = server[JsonKeyOvpnUdpAntiBlock] as JObject;
        if (ovpnUdpantiblock != null && ovpnUdpantiblock.HasValues)
        {
          var preparedUdp = PrepareServerObject(server, ovpnUdpantiblock);
          // This continue skips the TCP anti-block section of the same entry as well, not just the
          // UDP one.
          if (preparedUdp == null) continue;

          var antiBlockOvpnUdpServer = AntiBlockOvpnUdpServer.Initialize(preparedUdp as JObject);
          antiBlockOvpnUdpServer.IsPremium = isPremium;
          Servers.Add(antiBlockOvpnUdpServer);
        }

        var ovpnTcpantiblock = server[JsonKeyOvpnTcpAntiBlock] as JObject;
        // Being the last step, this continue is the same as reaching the end of the loop body.
        if (ovpnTcpantiblock == null || !ovpnTcpantiblock.HasValues)
        {
          continue;
        }

        var antiBlockOvpnTcpToken = PrepareServerObject(server, ovpnTcpantiblock);
        if (antiBlockOvpnTcpToken == null)
        {
          continue;
        }
        var antiBlockOvpnTcpServer = AntiBlockOvpnTcpServer.Initialize(antiBlockOvpnTcpToken as JObject);
        antiBlockOvpnTcpServer.IsPremium = isPremium;
        Servers.Add(antiBlockOvpnTcpServer);
      }
    }

    /// <summary>
    /// Returns the entry merged with its filtered section, or null when preparation failed, which
    /// tells the caller to skip that server.
    /// </summary>
    private JToken PrepareServerObject(JToken root, JToken child)
    {
      var filteredTokens = AntiBlockHelper.PrepareJTokenForAntiBlock(child);
      if (filteredTokens != null)
      {
        return new JObject(root.Concat(filteredTokens));
      }

      return null;
    }

    private void ParseProtocols(JObject serverRootObject)
    {
      // A missing protocols key makes the loop throw, since GetValue returns null.
      foreach (var protocol in serverRootObject.GetValue(JsonKeyProtocols))
      {
        if (!CheckConditionOfObject(protocol as JObject, JsonKeyProtocolCondition)) continue;
        
        ValidatedProtocols.Add((protocol as JObject).GetValue(JsonKeyProtocolname).ToObject<string>());
      }
    }

    /// <summary>
    /// Gets the default server associated a protocol
    /// </summary>
    public Server.Server GetDefaultServer(bool isPremium, int turn)
    {
      lock (ParseLocker)
      {
        // An out-of-range turn returns null instead of throwing, which includes every turn when no
        // protocol passed. For example, with validated protocols [A, B], turn 1 picks the first
        // server of the requested tier whose library name equals B, ignoring case.
        if (turn < 0 || turn >= ValidatedProtocols.Count) return null;
        return
          Servers.Where(
            server =>
              server != null && server.IsPremium == isPremium &&
              server.GetVpnLibName().Equals(ValidatedProtocols[turn], StringComparison.CurrentCultureIgnoreCase))
            .FirstOrDefault();
      }
    }

    /// <summary>
    /// The key is looked up ignoring case; when it is absent the result is true, and otherwise the
    /// condition string is run as a database query whose boolean result decides.
    /// </summary>
    public static bool CheckConditionOfObject(JObject rootJObject, string conditionKeyName)
    {
      JToken jTokenCondition;
      bool conditionResult = false;
        if (rootJObject.TryGetValue(conditionKeyName, StringComparison.CurrentCultureIgnoreCase, out jTokenCondition))
        {
          conditionResult = new DatabaseService().ExecuteQuery(jTokenCondition.Value<string>());
        }

        return jTokenCondition == null || conditionResult;
    }

    /// <summary>
    /// Matches the first validated protocol together with the tier's fixed default id, and returns
    /// null when nothing matches; with no validated protocols, indexing [0] throws as soon as a
    /// server of the tier is evaluated.
    /// </summary>
    public Server.Server GetDefaultServer(bool isPremium)
    {
      lock (ParseLocker)
      {
        return
          Servers.Where(
            server =>
              server != null && server.IsPremium == isPremium &&
              server.GetVpnLibName().Equals(ValidatedProtocols[0], StringComparison.CurrentCultureIgnoreCase) &&
              server.Id.Equals(isPremium ? PremiumDefaultServerId : FreeDefaultServerId, StringComparison.CurrentCultureIgnoreCase))
            .FirstOrDefault();
      }
    }

    #endregion Public Methods

    #region JSON Keys

    public const string JsonKeyFreeServers = "free-servers";
    public const string JsonKeyPremiumServers = "premium-servers";
    public const string JsonKeyOvpnTcp = "ovpntcp";
    public const string JsonKeyOvpnUdp = "ovpnudp";
    public const string JsonKeyOvpnTcpAntiBlock = "ovpntcp-antiblk";
    public const string JsonKeyOvpnUdpAntiBlock = "ovpnudp-antiblk";

    public const string JsonKeyProtocols = "protocols";
    public const string JsonKeyProtocolCondition = "condition";
    public const string JsonKeyProtocolname = "protocol";

    #endregion

    #region Default Servers

    /// <summary>
    /// Compared ignoring case with Server.Id to pick the default server of each tier.
    /// </summary>
    public const string PremiumDefaultServerId = "10001";
    public const string FreeDefaultServerId = "20001";

    #endregion
  }
}
