/*
 * Declares the shared contracts of a VPN client: enums for cipher, transport, protocol, error,
 * user and device-linking states, and interfaces for the VPN process, a key-value label and event
 * store, HTTP requests, inter-process messaging, virtual locations and settings. The interfaces
 * here carry no implementation, and the initializer type's methods have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Foundation.Vpn.Internal
{
    internal class RuntimeInitializer
    {
        private static bool initialized;

        /// <summary>
        /// NoInlining stops the JIT from folding calls to this method into their callers, so each
        /// call stays a distinct frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RuntimeInitializer()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static RuntimeInitializer()
        {
        }
    }
}

namespace Velbelor.Windows.Logic.VPN
{
    /// <summary>
    /// Members take implicit values 0 to 3 in declaration order, so Aes256 is 1 and Aes192 is 2;
    /// any stored numeric value depends on this order, not on key size.
    /// </summary>
    public enum EncryptionAlgorithm
    {
        Aes128,
        Aes256,
        Aes192,
        Bf
    }

    public interface IVpnService : IDisposable
    {
        void Start(bool isPremium);
        void Stop();
        void Install();
        void KillOtherVpnProcesses();
        bool IsVpnProtocolInstalled();
        bool IsVpnProcessIsRunning();
    }

    public enum TransportLayerProtocol
    {
        Tcp,
        Udp
    }

    /// <summary>
    /// Values start at 1, so default(VpnError), which is 0, matches no named member.
    /// </summary>
    public enum VpnError : byte
    {
        TapAlreadyInUse = 1,
        NoInternetConnection,
        Unknown
    }

    /// <summary>
    /// Implicit values 0 to 3 pair each transport with a plain or anti-block variant.
    /// </summary>
    public enum VpnLib
    {
        OpenVpnUdp,
        OpenVpnUdpAntiBlock,
        OpenVpnTcp,
        OpenVpnTcpAntiBlock
    }

    /// <summary>
    /// As with VpnError, numbering starts at 1, so a zero byte names no protocol.
    /// </summary>
    public enum VpnProtocol : byte
    {
        OpenVPN = 1,
        VelbelorVPN,
        IKEv2
    }
}

namespace Foundation.Vpn.VelbeLor
{
    /// <summary>
    /// Starts at 1, so an unset field reads as 0, which is not a named status.
    /// </summary>
    public enum DeviceLinkingStatus : byte
    {
        NotLinked = 1,
        WaitingConfirmation,
        Confirmed
    }
}

namespace Foundation.Vpn.VelbeLor.Configuration
{
    public enum ConfigFilesType
    {
        MainConfig,
        ServersConfig
    }
}

namespace Foundation.Vpn.VelbeLor.Database
{
    public interface IDatabaseService
    {
        bool CreateDatabase();
        IEnumerable<Label> GetAllLabels();
        bool IsLabelExists(string key);
        /// <summary>
        /// temp defaults to false, so callers omitting it get the non-temporary form.
        /// </summary>
        bool UpdateLabel(string key, string value, bool temp = false);
        bool AddLabelIfNotExists(string key, string value, bool temp = false);
        bool ExecuteQuery(string query);
        void DeleteLabel(string key);
        string GetLabelValue(string key);
        void AddEvent(string key);
        void DeleteEvent(string key);
        void CleanupExpiredEvents();
        bool IsRuleExists(int ruleId);
        void HitRuleRepeatCount(int ruleId);
        int GetRuleRepeatCount(int ruleId);
        IEnumerable<Event> GetAllEvents();
    }
}

namespace Foundation.Vpn.VelbeLor.Gpr
{
    public interface IGprEvent
    {
        string EventName { get; }
        IDictionary<string, object> Payload { get; }
    }
}

namespace Foundation.Vpn.VelbeLor.Identity
{
    public enum UserType
    {
        Free,
        Premium
    }
}

namespace Foundation.Vpn.VelbeLor.Location
{
    public interface IVirtualLocationService
    {
        event Foundation.Common.ValueEventHandler<VirtualLocation> CurrentLocationChanged;
        Task<ICollection<VirtualLocation>> GetAvailableAsync();
        Task<VirtualLocation> GetCurrentAsync();
        Task SetCurrentAsync(VirtualLocation location);
    }
}

namespace Foundation.Vpn.VelbeLor.Network
{
    public interface INetworkService
    {
        /// <summary>
        /// Unless overridden, requests are sent as form-urlencoded with an empty user agent; the
        /// two shorter overloads take fewer parameters.
        /// </summary>
        string SendRequest(Uri endPoint, HttpMethod method, string accept, byte[] dataToSend = null, string contentType = "application/x-www-form-urlencoded", string userAgent = "");
        string SendRequest(Uri endPoint, HttpMethod method);
        string SendRequest(Uri endPoint, HttpMethod method, byte[] dataToSend);
        /// <summary>
        /// These variants return void, so a caller cannot await them or read a response from the
        /// call itself.
        /// </summary>
        void SendRequestAsync(Uri endPoint, HttpMethod method, string accept, byte[] dataToSend = null, string contentType = "application/x-www-form-urlencoded", string userAgent = "");
        void SendRequestAsync(Uri endPoint, HttpMethod method);
        void SendRequestAsync(Uri endPoint, HttpMethod method, byte[] dataToSend);
        void StartListeningForNetworkChange(Action<bool> onChange);
        void CheckForInternetAccess();
        bool CheckForInternetAccessSync();
        PingResult DoPing();
        IPInfo IndicateUserIPInformation();
    }
}

namespace Foundation.Vpn.VelbeLor.Network.IPC
{
    public interface IIPCService : IDisposable
    {
        void StartServer();
        void ConnectToServer();
        string SendClientSync(string dataToSend);
        void SendClient(string content);
        void ClientReceive();
        void CloseClient();
        void StartServerAccept();
        void SendServer(Socket handler, string content);
        /// <summary>
        /// Together with GetServiceResponseWithResponseString, this moves between a response enum
        /// value and a string.
        /// </summary>
        string ParseServerResponse(IPCServerResponses response, string data);
        string ParseClientRequest(IPCActions action);
        IPCServerResponses GetServiceResponseWithResponseString(string data);
    }

    /// <summary>
    /// Explicit values leave 4 unassigned, and Unknown is 0, so default(IPCActions) is Unknown;
    /// casting 4 gives an unnamed value.
    /// </summary>
    public enum IPCActions
    {
        Status = 1,
        Connect,
        Disconnect,
        SaveLog = 5,
        AddToStartup = 6,
        Unknown = 0
    }

    /// <summary>
    /// OK is 0, so default(IPCServerResponses) is OK; the other members run from Disconnected at 1
    /// to Resend at 5.
    /// </summary>
    public enum IPCServerResponses
    {
        Disconnected = 1,
        Connecting,
        Connected,
        Error,
        Resend,
        OK = 0
    }
}

namespace Foundation.Vpn.VelbeLor.Settings
{
    public interface ISettingsService
    {
        Settings LoadSettings();
        void SaveSettings(Settings settings);
        int ReadServicePort();
        void WriteServicePort(int port);
        int ReadManagementPort();
        void WriteManagementPort(int port);
        void AddToSystemStartup();
        void RemoveFromSystemStartup();
    }
}

namespace Foundation.Vpn.Internal
{
    /// <summary>
    /// Exposes a string array through a get and set method pair rather than a property.
    /// </summary>
    internal interface IStringArrayHolder
    {
        [System.Runtime.CompilerServices.SpecialName]
        string[] GetItems();

        [System.Runtime.CompilerServices.SpecialName]
        void SetItems(string[] items);
    }
}
