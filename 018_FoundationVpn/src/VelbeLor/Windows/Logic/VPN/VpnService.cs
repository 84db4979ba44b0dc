using Velbelor.Windows.Logic.VPN.Server;
using Velbelor.Windows.Logic.VPN.Services;
using Velbelor.Windows.Logic.VPN.Utility;
using Foundation.Common;
using Foundation.Common.Rpc;
using Foundation.Http;
using Foundation.ServiceDiscovery;
using Foundation.Vpn;
using Foundation.Vpn.VelbeLor.Core.Null;
using Foundation.Vpn.VelbeLor.Services;
using Foundation.Vpn.VelbeLor.Settings;
using Foundation.Vpn.Common;
using Foundation.Vpn.VPN;
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace Velbelor.Windows.Logic.VPN
{
    public sealed class VpnService : IVpnService, IDisposable
    {
        /// <summary>
        /// Delegate for VPN status
        /// </summary>
        /// <param name="status"></param>
        public delegate void VpnStatusChangedEventArgs(VpnState status);
        
        /// <summary>
        /// Event to call when VPN status changed
        /// </summary>
        public event VpnStatusChangedEventArgs OnVpnStatusChanged;

        /// <summary>
        /// Event to call when a VPN error occurred
        /// </summary>
        public event Action<VpnError, string> OnError;

        /// <summary>
        /// Event to call when a VPN connection starts
        /// </summary>
        public event ValueEventHandler<string> ConnectionStarted;

        /// <summary>
        /// Event to call when a VPN connection established
        /// </summary>
        public event ValueEventHandler<string> ConnectionEstablished;

        /// <summary>
        /// Event to call when a VPN connection fails
        /// </summary>
        public event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;

        /// <summary>
        /// Event to call when OpenVPN access denied
        /// </summary>
        public event EventHandler OpenVpnAccessDenied;

        /// <summary>
        /// Socket instance for api VPN stats method
        /// </summary>
        private static Socket Socket;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Vpn thread
        /// </summary>
        private Thread _vpnThread;

        /// <summary>
        /// OpenVpn EXE full path
        /// </summary>
        private readonly string _ovpnFullPath;

        /// <summary>
        /// Current OpenVpn IP address
        /// </summary>
        private string _ovpnCurrentIpAddress;

        /// <summary>
        /// Current VPN status
        /// </summary>
        private VpnState _currentVpnState;

        /// <summary>
        /// If the process check should stop
        /// </summary>
        private volatile bool _stopVpnProcessCheck;

        /// <summary>
        /// Current connection filename
        /// </summary>
        private string _ovpnConfigFilename;

        /// <summary>
        /// Current credentials filename
        /// </summary>
        private static string _ovpnPassFilename;

        /// <summary>
        /// Current openvpn process
        /// </summary>
        private Process _ovpnProcess;

        /// <summary>
        /// Servers service to use
        /// </summary>
        private readonly ServersService _vpnServerService;

        /// <summary>
        /// Settings service to use
        /// </summary>
        private readonly SettingsService _userSettingsService;

        /// <summary>
        /// Constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VpnService()
        {
            // On 64-bit Windows this points to the 32-bit Program Files folder, so only an OpenVPN
            // installed there is found.
            _ovpnFullPath = Path.Combine(Environment.GetFolderPath(Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles), "openvpn", "openvpn.exe");
            _vpnServerService = ServersService.GetInstance();            
            _userSettingsService = new SettingsService();
            _ovpnProcess = new Process();
            _currentVpnState = VpnState.Disconnected;            
            _userSettingsService.LoadSettings();
            // Subscribed here so the server address sent with ConnectionStarted is stored before
            // any connection output arrives. Failure reports and the established event both use
            // this stored address.
            ConnectionStarted += OnConnectionStarted;            
        }

        /// <summary>
        /// Get the current state of VPN (if connected or not)
        /// </summary>
        public VpnState CurrentVpnStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._currentVpnState; }
        }

        /// <summary>
        /// Start VPN connection
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start(bool isPremium)
        {
            SetVpnState(VpnState.Connecting);
            var server = this._vpnServerService.GetBestServer(isPremium);
            // A null server leaves the library name null; Connect then reports the error.
            Foundation.Vpn.VelbeLor.Utility.CurrentVpnLibName = server?.GetVpnLibName();
            Connect(server);
        }

        /// <summary>
        /// Stop current VPN connection
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Stop()
        {
            try
            {
                if (this._ovpnProcess != null)
                {
                    // HasExited throws if the process was never started (the constructor creates
                    // an unstarted Process); that exception is swallowed by the catch below, and
                    // the state still ends as Disconnected.
                    if (!this._ovpnProcess.HasExited)
                    {
                        // Try gracefully closing OpenVPN connection 
                        if (this._currentVpnState == VpnState.Connected)
                        {                            
                            // Try to close VPN connection gracefully, using openvpn's built in management interface
                            StopGracefully();                            
                            // Gives the SIGHUP sent through the management port half a second to
                            // take effect before falling back to Kill.
                            Thread.Sleep(500);

                            // IF not closed gracefully, kill VPN process
                            if (!this._ovpnProcess.HasExited)
                            {
                                this._ovpnProcess.Kill();

                                if (!this._ovpnProcess.HasExited)
                                {
                                    this._ovpnProcess.WaitForExit();
                                }
                            }
                        }
                        else // IF stopping attempt while connecting, kill VPN process
                        {
                            this._ovpnProcess.Kill();

                            if (!this._ovpnProcess.HasExited)
                            {
                                this._ovpnProcess.WaitForExit();
                            }
                        }
                    }
                }                
            }
            catch 
            {
                // ignored
            }
            
            // Always runs, even if killing the process threw, so the watcher thread ends and the
            // state is set to Disconnected on every Stop.
            StopVpnProcessCheck();
            SetVpnState(VpnState.Disconnected);
        }

        /// <summary>
        /// Check if OpenVpn TAP driver is installed
        /// </summary>
        /// <returns>If TAP driver is installed</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsVpnProtocolInstalled()
        {
            var installedDriversList = GetOpenvpnTapAdapters();

            foreach (var driver in installedDriversList)
            {
                // Only the V9 TAP adapter counts as installed; the match is a case-insensitive
                // substring of the driver description.
                if (driver.IndexOf("TAP-Windows Adapter V9", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Check if OpenVpn process is running
        /// </summary>
        /// <returns>True if VPN process is running</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsVpnProcessIsRunning()
        {
            var processList = GetVpnLibraryProcesses();

            foreach (var runningItem in processList)
            {
                if (runningItem.Value.IndexOf("openvpn", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Kill all other VPN processes
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KillOtherVpnProcesses()
        {
            var vpnProcesses = GetVpnLibraryProcesses();

            foreach (var runningItem in vpnProcesses)
            {
                if (runningItem.Value.IndexOf("openvpn", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // GetProcessById is outside the try, so a process that has exited since the
                    // list was taken throws out of this method.
                    var process = System.Diagnostics.Process.GetProcessById(runningItem.Key);
                    try
                    {
                        process.Kill();
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }
        }
        
        /// <summary>
        /// Finialize vpn process and stop it
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Stop();
            this._ovpnProcess?.Dispose();
        }

        /// <summary>
        /// Change VPN state and react accodingly
        /// </summary>
        /// <param name="status">VPN state</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetVpnState(VpnState status) 
        {
            this._currentVpnState = status;
            // Handlers run on whichever thread changed the state, which may be the connect thread,
            // the output reader or the watcher thread.
            if (this.OnVpnStatusChanged != null)
            {
                this.OnVpnStatusChanged(status);
            }
        }

        /// <summary>
        /// Connect to other server
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Connect(Server.Server server)
        {
            new Thread(
                () => {
                    if (this.ConnectionStarted != null)
                    {
                        // The event is raised even when there is no server, and in that case it
                        // carries a null address.
                        this.ConnectionStarted(this, new Foundation.Common.ValueEventArgs<string>(server?.Address));
                    }
                    if (server == null) 
                    {
                        // OnError is invoked without a null check here, so with no subscriber the
                        // connect thread throws.
                        this.OnError(VpnError.GeneralError, "No available server!");
                    } 
                    else 
                    {
                        // Runs on a new foreground thread, so a blocking Connect call keeps the
                        // process alive until it returns.
                        server.Connect(this);                        
                    }                    
                }
            ).Start();            
        }

        /// <summary>
        /// Start OpenVPN client process
        /// </summary>
        /// <param name="ovpnServer"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartOvpn(OvpnServer ovpnServer)
        {
            //Create openvpn config
            this._ovpnConfigFilename = Path.GetTempFileName();

            var ovpnConfigContent = Encoding.UTF8.GetString(Foundation.Vpn.Properties.Resources.MainOvpn);

            // The temp file name is created above before this check, so an early return leaves an
            // empty temp file behind.
            if (string.IsNullOrWhiteSpace(ovpnServer?.Address))
            {
                this.OnError(VpnError.GeneralError, "Corrupted server selected!");
                return;
            }
            ovpnConfigContent = ovpnConfigContent.Replace("{{remote}}", string.Format("{0} {1}", ovpnServer.Address, ovpnServer.Port))
                                                 .Replace("{{proto}}", ovpnServer.UseUdp ? "udp" : "tcp")
                                                 .Replace("{{cipher}}", OvpnServer.GetEncryptionAlgorithmString(ovpnServer.CipherMethod))
                                                 .Replace("{{auth}}", ovpnServer.IsPremium ? SavePremiumAccountDetails(ovpnServer) : "");

            File.WriteAllText(this._ovpnConfigFilename, ovpnConfigContent);
            
            CreateOpenVpnProcess();            
        }

        /// <summary>
        /// Save premium credentials to file
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string SavePremiumAccountDetails(OvpnServer e)
        {
            var vpnPassFile = Path.GetTempFileName();

            // GetTempFileName has already created an empty file; it is deleted here so
            // WriteAllLines writes a fresh one.
            if (File.Exists(vpnPassFile))
            {
                File.Delete(vpnPassFile);
            }

            File.WriteAllLines(vpnPassFile, new string[] { e.UserName, e.Password });
            // Static field: only one credentials file is tracked across all instances, and a
            // second connection overwrites the name before the first is deleted.
            _ovpnPassFilename = vpnPassFile;
            // Backslashes are doubled because the path is placed unquoted into the config, where
            // OpenVPN treats a backslash as an escape character. Example: C:\Temp\x.tmp becomes
            // C:\\Temp\\x.tmp.
            return "auth-user-pass " + Path.GetFullPath(vpnPassFile).Replace(@"\", @"\\");
        }

        /// <summary>
        /// Create OpenVPN process
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateOpenVpnProcess()
        {
            this._ovpnProcess = new Process
            {
                EnableRaisingEvents = true,
                StartInfo =
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    FileName = string.Format(@"{0}", this._ovpnFullPath),
                    Arguments = string.Format(@"--config ""{2}"" --management {0} {1} --management-hold --management-query-passwords", "localhost", 9020, this._ovpnConfigFilename),
                    CreateNoWindow = true,
                    Verb = "runas"
                }
            };

            // Handlers are attached before Start so neither the first output line nor an early
            // exit is missed.
            this._ovpnProcess.OutputDataReceived += OvpnProcessOutputDataReceived;
            this._ovpnProcess.Exited += OvpnProcessExited;

            try
            {
                this._ovpnProcess.Start();
                this._ovpnProcess.BeginOutputReadLine();
            }
            catch (System.SystemException exc) 
            {
                Logger.Error(exc, "Failed to start OpenVPN process.");
                this.DeleteTempFiles();
                // A start failure is reported through OpenVpnAccessDenied, and the process field
                // is set to null so Stop and Dispose skip it.
                OnConnectionFailed();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConnectionFailed()
        {
            SetVpnState(VpnState.Disconnected);
            if (OpenVpnAccessDenied != null)
            {
                OpenVpnAccessDenied(this, new EventArgs());
            }
            this._ovpnProcess = null;
        }

        /// <summary>
        /// Delete ovpn config file on process exit
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OvpnProcessExited(object sender, EventArgs e)
        {
            // Runs on process exit, so the temp config and credentials files are removed however
            // the process ended, including a crash or an external kill.
            this.StopVpnProcessCheck();
            this.DeleteTempFiles();
        }

        /// <summary>
        /// Run delete temp OpenVPN files
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteTempFiles()
        {
            try
            {
                File.Delete(this._ovpnConfigFilename);
            }
            catch
            {
                // ignored
            }

            try
            {
                var passFile = _ovpnPassFilename;
                if (!string.IsNullOrEmpty(passFile))
                {
                    File.Delete(passFile);
                    _ovpnPassFilename = null;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// On OpenVPN process received an output
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OvpnProcessOutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (e.Data == null)
                {
                    return;
                }

                if (e.Data.IndexOf("Enter Auth Username", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // When the username field is '[undef]', the line is skipped and the process
                    // keeps running; any other "Enter Auth Username" line is treated as a failed
                    // login.
                    if (e.Data.IndexOf("Auth Username:'[undef]'", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        return;
                    }
                    // Output reading is cancelled before Stop so no further lines from the dying
                    // process re-enter this handler and trigger a second failure path.
                    this._ovpnProcess.CancelOutputRead();
                    this.ConnectionFailed?.Invoke(this, new ConnectionFailedEventArgs(this._ovpnCurrentIpAddress, e.Data));
                    // OnError is invoked without a null check; if nobody subscribed, the
                    // NullReferenceException is swallowed by the outer catch and Stop is never
                    // reached.
                    this.OnError(VpnError.GeneralError, e.Data + " File: " + _ovpnConfigFilename);


                    //no matter what the server if auth failed ...on cun password or on demo - disconnect !!!
                    this.Stop();
                }
                else if (e.Data.IndexOf("AUTH_FAILED", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    this._ovpnProcess.CancelOutputRead();
                    this.ConnectionFailed?.Invoke(this, new ConnectionFailedEventArgs(this._ovpnCurrentIpAddress, e.Data));
                    this.OnError(VpnError.BadAuthError, e.Data + " File: " + _ovpnConfigFilename);
                    //no matter what the server if auth failed ...on cun password or on demo - disconnect !!!
                    this.Stop();
                }
                else if (e.Data.IndexOf("CONNECTED", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // Notify operator on successfull connection
                    if (this.ConnectionEstablished != null)
                    {
                        this.ConnectionEstablished(this, new Foundation.Common.ValueEventArgs<string>(_ovpnCurrentIpAddress));
                    }

                    // Process polling starts only after the tunnel reports success, so the watcher
                    // never marks a connecting attempt as dropped.
                    StartVpnProcessCheck();
                    SetVpnState(VpnState.Connected);
                }                
                else if (e.Data.IndexOf("AUTH: Received control message", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    this._ovpnProcess.CancelOutputRead();
                    this.ConnectionFailed?.Invoke(this, new ConnectionFailedEventArgs(this._ovpnCurrentIpAddress, e.Data));
                    this.OnError(VpnError.AuthFailed, e.Data + " File: " + _ovpnConfigFilename);
                    this.Stop();
                }
            }
            catch { }
        }

        #region Helpers

        /// <summary>
        /// Get all OpenVPN TAP adapters
        /// </summary>
        /// <returns>List of TAP names</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetOpenvpnTapAdapters()
        {
            var playerList = new List<string>();

            using (var regKeyRas = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{4d36e972-e325-11ce-bfc1-08002be10318}"))
            {
                if (regKeyRas == null)
                {
                    return playerList;
                }

                foreach (var subKeyName in regKeyRas.GetSubKeyNames())
                {
                    using (var subKey = regKeyRas.OpenSubKey(subKeyName))
                    {
                        try
                        {
                            if (subKey != null) playerList.Add(subKey.GetValue("DriverDesc").ToString());
                        }
                        catch (NullReferenceException)
                        {
                            // A subkey without DriverDesc makes GetValue return null, and the
                            // ToString call on it throws; the subkey name is added instead, so
                            // such entries never match the adapter check.
                            playerList.Add(subKeyName);
                        }
                    }
                }
            }

            return playerList;
        }

        /// <summary>
        /// Get all running processes
        /// </summary>
        /// <returns>List of processes, key=PID, value=ProcessName</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<KeyValuePair<int, string>> GetVpnLibraryProcesses()
        {
            var processlist = Process.GetProcesses();

            var returnList = new List<KeyValuePair<int, string>>();
            foreach (var process in processlist)
            {
                returnList.Add(new KeyValuePair<int, string>(process.Id, process.ProcessName));
            }

            return returnList;
        }

        /// <summary>
        /// Start checking for OpenVPN process
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartVpnProcessCheck()
        {
            this._vpnThread = new Thread(this.VpnCheckThread) { IsBackground = true, Name = "VpnCheck" };
            this._vpnThread.Start();
        }

        /// <summary>
        /// Stop checking for OpenVPN process
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopVpnProcessCheck()
        {
            this._stopVpnProcessCheck = true;
        }

        /// <summary>
        /// Checking thread loop to call to recall
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VpnCheckThread()
        {
            // The flag is cleared inside the thread, not in StartVpnProcessCheck, so a Stop that
            // runs before this thread gets scheduled is overwritten and polling continues.
            this._stopVpnProcessCheck = false;

            while (!this._stopVpnProcessCheck)
            {
                // Matches any process whose name contains "openvpn", not only the process this
                // service started, so another running instance keeps the state from flipping to
                // Disconnected.
                if (!IsVpnProcessIsRunning())
                {
                    SetVpnState(VpnState.Disconnected);
                    StopVpnProcessCheck();
                }
                // Poll interval of 2 seconds; a dropped tunnel can take up to that long to be
                // noticed, and a stop request may wait that long before the loop exits.
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Tries to stop OpenVPN process gracefully, using it's built-in management interface on port 9020
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopGracefully()
        {
            var soc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            var hostep = new IPEndPoint(IPAddress.Loopback, 9020);

            try
            {
                // Try connecting to OpenVPN management interface
                soc.Connect(hostep);
                soc.ReceiveTimeout = 1000;

                // Send the "stop gracefully" command and receive dump output from OpenVPN
                soc.Send(Encoding.UTF8.GetBytes("signal SIGHUP\n"));

                var receivedBuffer = new byte[512];
                // The reply is read only so the command is processed before the socket closes. The
                // 1-second receive timeout set above stops a silent interface from blocking Stop.
                soc.Receive(receivedBuffer);
            }
            catch  { }
            finally
            {
                soc.Close();
            }
        }

        /// <summary>
        /// Init OpenVPN stats monitior
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitVpnStats()
        {
            // The socket is static, so every instance shares one stats connection. Calling this
            // again replaces the socket without closing the previous one.
            Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            var hostep = new IPEndPoint(IPAddress.Loopback, 9020);
            Socket.Connect(hostep);

            var receivedBuffer = new byte[512];
            // Reads the greeting the management interface sends on connect so it doesn't get mixed
            // into the first "status" reply. This call has no receive timeout and no catch, so it
            // blocks until data arrives and lets socket errors reach the caller.
            Socket.Receive(receivedBuffer);
        }

        /// <summary>
        /// Get OpenVPN stats info
        /// </summary>
        /// <returns>OpenVpnStats info</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VpnStat GetVpnStats()
        {
            try
            {
                // Requires InitVpnStats to have connected the shared static socket first; if it is
                // still null, the exception is caught and null is returned.
                Socket.Send(Encoding.UTF8.GetBytes("status\n"));

                var receivedBuffer = new byte[512];
                var output = Socket.Receive(receivedBuffer);

                // Only the bytes actually received are decoded. A reply longer than 512 bytes is
                // cut off and its rest is left on the socket for the next call to read.
                var dump = Encoding.UTF8.GetString(receivedBuffer, 0, output).Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                if (dump.Length < 4)
                {
                    return null;
                }

                // Indexes 3 and 4 must both exist, but the guard above only rules out fewer than 4
                // elements; with exactly 4 the IndexOutOfRangeException lands in the catch and
                // null is returned. The split uses each of '\r' and '\n' as a separator and drops
                // empty elements, so the indexes count only non-empty lines.
                var writeKeepAliveString = dump[4].Split(@",".ToCharArray())[1];
                var lastKeepAliveString = dump[3].Split(@",".ToCharArray())[1];

                return new VpnStat
                {
                    ByteReceived = Convert.ToDecimal(lastKeepAliveString.Trim()),
                    ByteSent = Convert.ToDecimal(writeKeepAliveString.Trim())
                };
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Finilaze VPN stats monitor service
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FinalizeVpnStats()
        {
            Socket?.Close();
        }

        #endregion

        #region Vpn event handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConnectionStarted(object sender, Foundation.Common.ValueEventArgs<string> e)
        {
            this._ovpnCurrentIpAddress = e.Value;
        }

        #endregion
    }
}
