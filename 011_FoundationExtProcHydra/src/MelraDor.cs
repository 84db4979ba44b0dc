namespace Foundation.ExtProc.Hydra;

using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Interop;
using Foundation.Common.Networking;

using NLog;

/// <summary>
/// Client of the VPN engine process (hydra.exe). The engine is started by a launcher (directly or by
/// the service) with the name of its ready event; its control interface is the named pipe
/// "hydra-" + that name, which the client and the engine both know. Every call is one command line
/// answered by "ok [value]" or "fail message"; "state N" and "error N" lines come at any time and are
/// raised as events, in order, off the reading thread.
/// </summary>
public sealed class MelraDor : IDisposable
{
	private static readonly ILogger _log = LogManager.GetCurrentClassLogger();
	private static readonly TimeSpan DefaultRpcTimeout = TimeSpan.FromSeconds(30);

	private readonly MelraDorConnectParameters mParameters;
	private readonly Stream mChannel;
	private readonly StreamWriter mWriter;
	private readonly TimeSpan mRpcTimeout;
	private readonly object mCallSync = new object();
	private readonly TaskCompletionSource<bool> mExit = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
	private readonly TaskCompletionSource<bool> mProcessExit = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
	private TaskCompletionSource<string> mReply;
	private Task mEvents = Task.CompletedTask;

	public static bool DisableSwitchToMTA { get; set; }

	public static bool DebugBreakOnStart { get; set; }

	private MelraDor(MelraDorConnectParameters parameters, Stream channel, TimeSpan rpcTimeout)
	{
		mParameters = parameters;
		mChannel = channel;
		mRpcTimeout = rpcTimeout;
		mWriter = new StreamWriter(channel, new UTF8Encoding(false)) { AutoFlush = true };

		Process process = parameters.Process;
		process.EnableRaisingEvents = true;
		process.Exited += (s, e) => mProcessExit.TrySetResult(true);
		if (process.HasExited)
			mProcessExit.TrySetResult(true);

		Task.Run(ReadChannel);
	}

	public event EventHandler<ValueEventArgs<OperationalState>> StateChanged;

	public event EventHandler<ValueEventArgs<OperationalError>> ErrorOccurred;

	public event EventHandler<ValueEventArgs<SocketInfo>> SocketCreated;

	public event EventHandler<ValueEventArgs<SocketInfo>> SocketClosed;

	public string FullImageName => mParameters.Executable;

	/// <summary>
	/// Completes when the engine closes its control channel (it stopped or died).
	/// </summary>
	public Task ExitNotification => mExit.Task;

	/// <summary>
	/// Completes when the engine process has exited.
	/// </summary>
	public Task ProcessFinished => mProcessExit.Task;

	public static Task<MelraDor> Connect(string executable)
	{
		return Connect(new ExecutableLauncher(executable), DefaultRpcTimeout);
	}

	public static async Task<MelraDor> Connect(IHydraLauncher launcher, TimeSpan rpcTimeout)
	{
		Check.NotNull(launcher, nameof(launcher));

		MelraDorConnectParameters parameters = await launcher.Launch().ConfigureAwait(false);
		Process process = parameters.Process;
		var channel = new NamedPipeClientStream(".", "hydra-" + parameters.ReadyEventName, PipeDirection.InOut, PipeOptions.Asynchronous);
		try
		{
			// Output reaches this process only when it started the engine itself; it is only logged,
			// so the engine never blocks on a full pipe.
			process.OutputDataReceived += (s, e) => _log.Trace("hydra: {0}", e.Data);
			process.ErrorDataReceived += (s, e) => _log.Trace("hydra: {0}", e.Data);
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
		}
		catch (InvalidOperationException)
		{
		}

		try
		{
			// Waits until the engine has opened its interface.
			await Task.Run(() => channel.Connect((int)rpcTimeout.TotalMilliseconds)).ConfigureAwait(false);
			return new MelraDor(parameters, channel, rpcTimeout);
		}
		catch (Exception e) when (e is TimeoutException || e is IOException)
		{
			channel.Dispose();
			Kill(process);
			throw new ExtProcException("Hydra did not open its interface: " + e.Message, e);
		}
	}

	public void AssignIsolatedStoragePath(string path) => Call("storage " + path);

	/// <summary>
	/// The configuration text goes as Base64, so its line breaks do not end the command.
	/// </summary>
	public void AssignConfiguration(string configuration)
	{
		Call("config " + Convert.ToBase64String(Encoding.UTF8.GetBytes(configuration ?? string.Empty)));
	}

	public void EnableIPLeakPreventionPolicy(bool enable) => Call("set ipleakprevention " + enable);

	public void EnableAuditOutstandingSockets(bool enable) => Call("set auditsockets " + enable);

	public void EnableAuditTraffic(bool enable) => Call("set audittraffic " + enable);

	public void EnableDhcp(bool enable) => Call("set dhcp " + enable);

	public void AssignInterfaceConfiguration(IPAddress localAddress, IPAddress remoteAddress, IPAddress networkMask)
	{
		Call("interface " + localAddress + " " + remoteAddress + " " + networkMask);
	}

	public void AssignDnsAddress(IPAddress dnsAddress) => Call("dns " + dnsAddress);

	public NetworkDeviceInfo InitNetworkDevice(NetworkDevice device, string[] parameters)
	{
		string index = Call("device " + device + " " + string.Join(" ", parameters ?? new string[0]));
		return new NetworkDeviceInfo(int.Parse(index, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Asks the engine to connect; progress comes as StateChanged, failure as ErrorOccurred.
	/// </summary>
	public void Start() => Call("start");

	/// <summary>
	/// Asks the engine to disconnect and exit, and waits for that up to the timeout (ms); an engine
	/// still running then is killed.
	/// </summary>
	public async Task Stop(int timeout = 5000)
	{
		try
		{
			if (!mExit.Task.IsCompleted)
				Call("stop");
		}
		catch (ExtProcException e)
		{
			_log.Warn(e, "Hydra did not take the stop request");
		}

		if (await Task.WhenAny(ProcessFinished, Task.Delay(timeout)).ConfigureAwait(false) != ProcessFinished)
			Kill(mParameters.Process);
	}

	public TrafficCounters QueryTrafficCounters()
	{
		string[] values = Call("traffic").Split(' ');
		return new TrafficCounters(long.Parse(values[0], CultureInfo.InvariantCulture), long.Parse(values[1], CultureInfo.InvariantCulture));
	}

	public ConnectionInfo QueryConnectionInfo() => ConnectionInfo.Parse(Call("info"));

	public Guid QuerySessionId() => Guid.Parse(Call("session"));

	public Version QueryVersionInfo() => Version.Parse(Call("version"));

	/// <summary>
	/// Creates a socket and has the engine exempt it from the tunnel.
	/// </summary>
	public Socket CreateProtectedSocket()
	{
		var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		try
		{
			Call("protect " + socket.Handle);
		}
		catch
		{
			socket.Dispose();
			throw;
		}
		return socket;
	}

	public void ReleaseProtectedSocket(Socket socket)
	{
		Check.NotNull(socket, nameof(socket));
		Call("release " + socket.Handle);
		socket.Dispose();
	}

	public void Dispose()
	{
		mChannel.Dispose();
		mParameters.ReadyEventWaitHandle?.Dispose();
		mParameters.Process?.Dispose();
	}

	/// <summary>
	/// Sends one command and returns the value of its "ok" answer; a "fail" answer, a closed
	/// channel or no answer within the RPC timeout throw ExtProcException.
	/// </summary>
	private string Call(string command)
	{
		lock (mCallSync)
		{
			var reply = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
			Volatile.Write(ref mReply, reply);
			if (mExit.Task.IsCompleted)
				throw new ExtProcException("Hydra control channel is closed");

			try
			{
				mWriter.WriteLine(command);
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
				throw new ExtProcException("Hydra control channel is closed", e);
			}

			if (!reply.Task.Wait(mRpcTimeout))
				throw new ExtProcException("Hydra did not answer: " + command);

			string answer = reply.Task.Result;
			if (answer == null)
				throw new ExtProcException("Hydra control channel is closed");
			if (answer.StartsWith("fail", StringComparison.Ordinal))
				throw new ExtProcException("Hydra refused " + command + ": " + answer.Substring(4).Trim());

			return answer.Length > 3 ? answer.Substring(3) : string.Empty;
		}
	}

	private async Task ReadChannel()
	{
		try
		{
			var reader = new StreamReader(mChannel, Encoding.UTF8);
			string line;
			while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
			{
				if (line.StartsWith("state ", StringComparison.Ordinal))
					Raise(StateChanged, (OperationalState)int.Parse(line.Substring(6), CultureInfo.InvariantCulture));
				else if (line.StartsWith("error ", StringComparison.Ordinal))
					Raise(ErrorOccurred, (OperationalError)int.Parse(line.Substring(6), CultureInfo.InvariantCulture));
				else
					Volatile.Read(ref mReply)?.TrySetResult(line);
			}
		}
		catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
		{
			_log.Debug(e, "Hydra control channel closed");
		}

		mExit.TrySetResult(true);
		Volatile.Read(ref mReply)?.TrySetResult(null);
	}

	private void Raise<T>(EventHandler<ValueEventArgs<T>> handler, T value)
	{
		// Chained, so handlers see the engine's order and may call back into this client.
		mEvents = mEvents.ContinueWith(_ => handler?.Invoke(this, new ValueEventArgs<T>(value)), TaskScheduler.Default);
	}

	private static void Kill(Process process)
	{
		try
		{
			if (!process.HasExited)
				process.Kill();
		}
		catch (InvalidOperationException)
		{
		}
	}

	/// <summary>
	/// Starts the engine from its path, for callers that hold no launcher.
	/// </summary>
	private sealed class ExecutableLauncher : HydraLauncherBase
	{
		private readonly string mExecutable;

		public ExecutableLauncher(string executable)
		{
			mExecutable = Check.NotEmpty(executable, nameof(executable));
		}

		public override Task<MelraDorConnectParameters> Launch()
		{
			string eventName = CreateRandomEventName();
			var readyEvent = new EventWaitHandle(false, EventResetMode.ManualReset, eventName);
			var startInfo = new ProcessStartInfo(mExecutable, string.Join(" ", BuildDefaultArgumentsList(eventName)))
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			Process process = Process.Start(startInfo);
			return Task.FromResult(new MelraDorConnectParameters(eventName, readyEvent, process, mExecutable, process.Handle));
		}

		public override string GetIsolatedStoragePath() => Path.GetTempPath();
	}
}
