/*
 * Runs and supervises an OpenVPN child process on Windows and reports its state through events.
 * Start picks a server from the credentials service, then on a new thread raises ConnectionStarted
 * and hands the server to its Connect method with this service. StartOvpn, which takes an
 * OvpnServer, fills a config template, writes it and an optional credentials file to temp files,
 * and launches openvpn.exe with a management interface on loopback port 9020. Output lines from
 * the process then drive the status, and a background thread polls for the process after
 * connecting. The static stats methods share one socket to that port: call InitVpnStats before
 * GetVpnStats, and FinalizeVpnStats to close it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Velbelor.Windows.Logic.Settings;
using Foundation.Common;
using Foundation.Logger;
using Velbelor.Windows.Logic.VPN.Server;
using Velbelor.Windows.Logic.VPN.Server.Credential;

using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;

namespace Velbelor.Windows.Logic.VPN
{
    public sealed class VpnService : IVpnService, IDisposable
    {
        /// <summary>
        /// Shared by all instances through the static stats methods; it stays connected between
        /// status queries until FinalizeVpnStats closes it.
        /// </summary>
        private static Socket _clientSocket;

        #region private properties

        /// <summary>
        /// Folder that holds bin\openvpn.exe; on 64-bit Windows it resolves under the 32-bit
        /// Program Files folder.
        /// </summary>
        private readonly string _ovpnPath;
        private readonly CredentialsService _credentialsService;
        private readonly SettingsService _settingsService;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(VpnService));
        private Thread _checkVpnProcessThread;
        /// <summary>
        /// Set by OnConnectionStarted from the ConnectionStarted argument, then used to label
        /// ConnectionEstablished and ConnectionFailed.
        /// </summary>
        private string _currentConnectedServerAddress;
        private VpnStatus _currentVpnStatus;
        /// <summary>
        /// Volatile because Stop and the exit handler write it on other threads while the polling
        /// loop reads it.
        /// </summary>
        private volatile bool _isNeedToStopVpnProcessCheck;
        private string _ovpnTempFile;
        private Process _vpnProcess;
        /// <summary>
        /// Static, so only the most recently written credentials file is remembered for deletion.
        /// </summary>
        private static string _authTempFile;
        #endregion

        #region Constructor

        public VpnService()
        {
            _ovpnPath = Path.Combine(Environment.GetFolderPath(Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles), "openvpn", "OpenVpnFiles");

            _credentialsService = CredentialsService.GetInstance();
            _settingsService = new SettingsService();
            // Gives Stop and Dispose an object before any connection; HasExited on a never-started
            // Process throws, and Stop's catch absorbs that.
            _vpnProcess = new Process();
            _currentVpnStatus = VpnStatus.Disconnected;

            _settingsService.LoadSettings();
            // Subscribing here captures the server address whenever a connection starts, alongside
            // any outside subscribers.
            ConnectionStarted += OnConnectionStarted;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns at once with status Connecting; a null server is still passed on and is reported
        /// as NoServerFound on the worker thread.
        /// </summary>
        public void Start(bool isPremium)
        {
            ChangeVpnStatus(VpnStatus.Connecting);
            var server = _credentialsService.GetRandomServer(isPremium);
            Utility.CurrentVpnLibName = server?.GetVpnLibName();
            CreateOvpnConfigAndStartVpn(server);

        }

        public void Stop()
        {
            try
            {
                if (_vpnProcess != null && !_vpnProcess.HasExited)
                {
                    // A connected process gets a graceful SIGTERM over the management port and
                    // half a second to exit before it is killed; any other state is killed
                    // directly.
                    if (_currentVpnStatus == VpnStatus.Connected)
                    {
                        SendStopSignalToOpenVpn();
                        Thread.Sleep(500);
                        if (!_vpnProcess.HasExited)
                        {
                            _vpnProcess.Kill();
                            if (!_vpnProcess.HasExited)
                                _vpnProcess.WaitForExit();
                        }

                    }
                    else
                    {
                        _vpnProcess.Kill();
                        if (!_vpnProcess.HasExited)
                            _vpnProcess.WaitForExit();
                    }
                }
            }
            catch { }

            // These run even when killing threw, so the poll loop always ends and listeners always
            // see Disconnected.
            StopVpnProcessCheck();
            ChangeVpnStatus(VpnStatus.Disconnected);
        }

        public void Install()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each entry is an adapter's joined registry binding string, so any case-insensitive
        /// TAP-Windows substring counts as installed.
        /// </summary>
        public bool IsVpnProtocolInstalled()
        {
            foreach (var deviceName in GetNetworkDeviceNames())
            {
                if (deviceName.IndexOf("TAP-Windows", StringComparison.OrdinalIgnoreCase) > -1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Name-based, so any process containing "openvpn", not only the one started here, counts
        /// as running.
        /// </summary>
        public bool IsVpnProcessIsRunning()
        {
            foreach (var process in GetAllProcess())
            {
                if (process.Value.IndexOf("openvpn", StringComparison.OrdinalIgnoreCase) > -1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Kills every process whose name contains "openvpn", including this service's own; kill
        /// failures are ignored.
        /// </summary>
        public void KillOtherVpnProcesses()
        {
            var processes = GetAllProcess();
            foreach (var processKeyVal in processes)
            {
                if (processKeyVal.Value.IndexOf("openvpn", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    Process proc = Process.GetProcessById(processKeyVal.Key);
                    try
                    {
                        proc.Kill();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Stops first so the process is ended and the poll thread released before the Process
        /// object is disposed.
        /// </summary>
        public void Dispose()
        {
            Stop();
            _vpnProcess?.Dispose();
        }

        #endregion

        #region Events
        public event VpnStatusChangedEventArgs OnVpnStatusChanged;
        public event Action<VpnError, string> OnError;
        public event EventHandler<EventArgs<string>> ConnectionStarted;
        public event EventHandler<EventArgs<string>> ConnectionEstablished;
        public event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;
        public event EventHandler OpenVpnAccessDenied;
        #endregion

        #region private methods
        /// <summary>
        /// Raised on whichever thread changes the status: a caller, the output handler or the poll
        /// thread.
        /// </summary>
        private void ChangeVpnStatus(VpnStatus status)
        {
            _currentVpnStatus = status;
            OnVpnStatusChanged?.Invoke(status);
        }

        /// <summary>
        /// The event fires before the null check, so listeners see a start with a null address just
        /// before the error.
        /// </summary>
        private void CreateOvpnConfigAndStartVpn(Server.Server server)
        {
            new Thread(() =>
            {
                ConnectionStarted?.Invoke(this, new EventArgs<string>(server?.Address));
                if (server == null)
                {
                    OnError(VpnError.NoServerFound, "null server provided!");
                    return;
                }
                server.Connect(this);
            }).Start();

        }

        /// <summary>
        /// Placeholders are replaced textually: {DNS} becomes "remote" followed by address and
        /// port, {PROTO} picks udp or tcp, and {AUTH_FILE} becomes empty for non-premium servers.
        /// </summary>
        public void StartOvpn(OvpnServer ovpnServer)
        {
            _ovpnTempFile = Path.GetTempFileName();
            var ovpnConfig = Encoding.UTF8.GetString(Resources.xml());

            if (String.IsNullOrWhiteSpace(ovpnServer?.Address))
            {
                OnError(VpnError.NoServerFound, "ovpnServer.Address is null or whitespace!");
                return;
            }

            ovpnConfig = ovpnConfig.Replace("{DNS}", string.Format("remote {0} {1}", ovpnServer?.Address, ovpnServer?.Port))
                .Replace("{PROTO}", ovpnServer.UseUdp ? "proto udp" : "proto tcp")
                .Replace("{ALGORITHM_TYPE}", OvpnServer.GetEncryptionAlgorithmString(ovpnServer.CipherMethod))
                .Replace("{AUTH_FILE}",
                    ovpnServer.IsPremium ? CreateAuthenticationFileAndReturnPath(ovpnServer) : "");

            // The config must exist on disk before launch because openvpn.exe reads it through
            // --config.
            File.WriteAllText(_ovpnTempFile, ovpnConfig);

            StartVpnNativeProcessAsync();
        }

        /// <summary>
        /// GetTempFileName creates an empty file, which is removed and rewritten as two lines,
        /// username then password, for auth-user-pass.
        /// </summary>
        private static string CreateAuthenticationFileAndReturnPath(OvpnServer server)
        {
            var tempAuthFile = Path.GetTempFileName();
            if (File.Exists(tempAuthFile))
            {
                File.Delete(tempAuthFile);
            }
            File.WriteAllLines(tempAuthFile, new[] { server.UserName, server.Password });
            _authTempFile = tempAuthFile;
            // Backslashes become forward slashes so the quoted path survives OpenVPN's config
            // parsing, where backslash acts as an escape.
            return "auth-user-pass \"" + Path.GetFullPath(tempAuthFile).Replace("\\", "/") + "\"";
        }

        /// <summary>
        /// Returns after launch; stdout is read asynchronously and raises OutputDataReceived off
        /// the calling thread, and --management-query-passwords sends password prompts to the
        /// management port on 9020.
        /// </summary>
        private void StartVpnNativeProcessAsync()
        {
            _vpnProcess = new Process
            {   
                EnableRaisingEvents = true,
                StartInfo =
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    FileName = $"{_ovpnPath}\\bin\\openvpn.exe",
                    Arguments = $"--management-query-passwords --management 127.0.0.1 {9020} --config \"{_ovpnTempFile}\"",
                    CreateNoWindow = true,
                    Verb = "runas"
                }
            };

        
            // Both handlers are attached before Start so no early output line or exit is missed;
            // Exited fires only because EnableRaisingEvents is set.
            _vpnProcess.OutputDataReceived += OutputDataReceivedHandler;
            _vpnProcess.Exited += ProcessExited;

            try
            {
                _vpnProcess.Start();
                _vpnProcess.BeginOutputReadLine();
            }
            catch (SystemException e)
            {
                // SystemException covers failures to start the executable, such as a missing file
                // or denied access, which are all reported as OpenVpnAccessDenied.
                Logger.Error(e, "START_OVPN_PROCESS");
                OnOpenVpnPorcessFileCopyFailed();
            }
        }

        private void OnOpenVpnPorcessFileCopyFailed()
        {
            ChangeVpnStatus(VpnStatus.Disconnected);
            OpenVpnAccessDenied?.Invoke(this, new EventArgs());
            // Nulling the process makes a later Stop skip the kill logic.
            _vpnProcess = null;
        }

        /// <summary>
        /// Runs however the process ends, stopping the poll loop and removing the temp files, which
        /// can hold credentials.
        /// </summary>
        private void ProcessExited(object sender, EventArgs e)
        {
            StopVpnProcessCheck();
            DeleteOvpnTempFile();
        }

        private void DeleteOvpnTempFile()
        {
            try
            {
                File.Delete(_ovpnTempFile);
            }
            catch { }
            try
            {
                if (_authTempFile != null) File.Delete(_authTempFile);
            }
            catch { }
        }

        /// <summary>
        /// Markers are checked in order on each stdout line; the connected branch requires a
        /// non-Connected status so a repeated completion line does not start a second poll thread,
        /// and "route addition failed" is treated as connected too.
        /// </summary>
        private void OutputDataReceivedHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            try
            {
                if (outLine.Data == null)
                    return;

                if (outLine.Data.IndexOf("PASSWORD:Need 'Auth' username/password", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // Reading is cancelled before reporting so no further lines reach this handler
                    // while Stop tears the process down.
                    _vpnProcess.CancelOutputRead();
                    ConnectionFailed?.Invoke(this, new ConnectionFailedEventArgs(_currentConnectedServerAddress, outLine.Data));
                    OnError(VpnError.NoServerFound, outLine.Data + " for ovpn file : " + _ovpnTempFile);
                    Stop();
                }
                else if (outLine.Data.IndexOf("PASSWORD:Verification Failed", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    _vpnProcess.CancelOutputRead();
                    ConnectionFailed?.Invoke(this, new ConnectionFailedEventArgs(_currentConnectedServerAddress, outLine.Data));
                    OnError(VpnError.AuthError, outLine.Data + " for ovpn file : " + _ovpnTempFile);
                    Stop();
                }
                else if ((outLine.Data.IndexOf("route addition failed", StringComparison.OrdinalIgnoreCase) > -1
                          || outLine.Data.IndexOf("Initialization Sequence Completed", StringComparison.OrdinalIgnoreCase) > -1)
                         && _currentVpnStatus != VpnStatus.Connected)
                {
                    ConnectionEstablished?.Invoke(this, new EventArgs<string>(_currentConnectedServerAddress));
                    // Polling starts only once connected, so the loop's Disconnected status means
                    // the process vanished after a successful connection.
                    StartVpnProcessCheck();
                    ChangeVpnStatus(VpnStatus.Connected);
                }
                else if (outLine.Data.IndexOf("entry_point_name", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    _vpnProcess.CancelOutputRead();
                    ConnectionFailed?.Invoke(this, new ConnectionFailedEventArgs(_currentConnectedServerAddress, outLine.Data));
                    OnError(VpnError.OpenVpnProcessError, outLine.Data + " for ovpn file : " + _ovpnTempFile);
                    Stop();
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads each subkey of the Tcpip Linkage key; a multi-string Bind value is space-joined,
        /// and a missing one makes bind.ToString throw NullReferenceException, so the subkey name
        /// is added instead.
        /// </summary>
        private static List<string> GetNetworkDeviceNames()
        {
            var result = new List<string>();
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\Tcpip\Linkage"))
            {
                if (registryKey == null)
                    return result;
                foreach (var networkAdaptersPath in registryKey.GetSubKeyNames())
                {
                    using (RegistryKey registryKey2 = registryKey.OpenSubKey(networkAdaptersPath))
                    {
                        try
                        {
                            if (registryKey2 != null)
                            {
                                var bind = registryKey2.GetValue("Bind");
                                var values = bind as string[];
                                result.Add(values != null ? string.Join(" ", values) : bind.ToString());
                            }
                        }
                        catch (NullReferenceException)
                        {
                            result.Add(networkAdaptersPath);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Snapshot of process id and name pairs; a process may exit between this snapshot and
        /// later use.
        /// </summary>
        private List<KeyValuePair<int, string>> GetAllProcess()
        {
            var processlist = Process.GetProcesses();
            var result = new List<KeyValuePair<int, string>>();
            foreach (Process theprocess in processlist)
            {
                result.Add(new KeyValuePair<int, string>(theprocess.Id, theprocess.ProcessName));
            }
            return result;
        }

        #endregion

        #region VPN_PROCESS_STOP_CHECK

        /// <summary>
        /// Each call creates a new background thread, so it does not keep the application alive.
        /// </summary>
        public void StartVpnProcessCheck()
        {
            _checkVpnProcessThread = new Thread(CheckVpnProcess) { IsBackground = true, Name = "CheckVpnProcess" };
            _checkVpnProcessThread.Start();
        }

        public void StopVpnProcessCheck()
        {
            _isNeedToStopVpnProcessCheck = true;
        }

        /// <summary>
        /// Clears the stop flag on entry, then checks every two seconds; after a stop request the
        /// loop ends within one sleep.
        /// </summary>
        private void CheckVpnProcess()
        {
            _isNeedToStopVpnProcessCheck = false;
            while (!_isNeedToStopVpnProcessCheck)
            {
                if (!IsVpnProcessIsRunning())
                {
                    ChangeVpnStatus(VpnStatus.Disconnected);
                    StopVpnProcessCheck();
                }
                Thread.Sleep(2000);
            }
        }
        #endregion

        #region Communication

        /// <summary>
        /// Opens a fresh connection per call, sends a management SIGTERM command and waits up to
        /// one second for a reply; connection errors are ignored and the socket is always closed.
        /// </summary>
        private void SendStopSignalToOpenVpn()
        {
            Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint serverEP = new IPEndPoint(IPAddress.Loopback, 9020);

            try
            {
                clientSocket.Connect(serverEP);
                clientSocket.ReceiveTimeout = 1000;
                clientSocket.Send(Encoding.UTF8.GetBytes("signal SIGTERM\r\n"));

                byte[] buffer = new byte[512];
                clientSocket.Receive(buffer);
            }
            catch {}
            finally
            {
                clientSocket.Close();
            }
        }

        /// <summary>
        /// Reads the management greeting first so it is not mistaken for the first status reply;
        /// connection errors propagate to the caller.
        /// </summary>
        public static void InitVpnStats()
        {
            _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint serverEP = new IPEndPoint(IPAddress.Loopback, 9020);
            _clientSocket.Connect(serverEP);
            byte[] buffer = new byte[512];
            _clientSocket.Receive(buffer);
        }

        public static VpnStat GetVpnStats()
        {
            try
            {
                _clientSocket.Send(Encoding.UTF8.GetBytes("status 2\r\n"));
                byte[] buffer = new byte[512];
                var received = _clientSocket.Receive(buffer);
                var lines = Encoding.UTF8.GetString(buffer, 0, received).Split('\n');
                if (lines.Length < 4)
                    return null;

                var sent = lines[4].Split(',')[1];
                var recv = lines[3].Split(',')[1];
                return new VpnStat
                {
                    ByteReceived = Convert.ToDecimal(recv.Trim()),
                    ByteSent = Convert.ToDecimal(sent.Trim())
                };
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Safe to call before InitVpnStats because of the null check.
        /// </summary>
        public static void FinalizeVpnStats()
        {
            _clientSocket?.Close();
        }


        #endregion

        #region Delegates

        /// <summary>
        /// Despite its name this is a handler signature that receives the new status, not an
        /// event-args type.
        /// </summary>
        public delegate void VpnStatusChangedEventArgs(VpnStatus status);

        #endregion


        /// <summary>
        /// Stores the address from ConnectionStarted for the later connection events.
        /// </summary>
        private void OnConnectionStarted(object sender, EventArgs<string> e)
        {
            _currentConnectedServerAddress = e.Data;
        }
    }
}
