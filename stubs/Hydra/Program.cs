// Stand-in for the VPN engine hydra.exe (an outside program: device driver and tunnel), which the
// launcher starts and the engine client MelraDor (011_FoundationExtProcHydra) drives. It opens no
// device and carries no traffic: it answers the client's calls on the control channel as the engine
// would, reports the states in order, counts traffic while "connected", stops on request and exits.
//
// Channel: the launcher names the ready event with --event=NAME; the engine opens the named pipe
// "hydra-NAME", sets the event (it reaches other processes on Windows only) and takes one control
// connection. One command per line, answered by "ok [value]" or "fail message"; the engine also sends
// "state N" (0 disconnected, 1 connecting, 2 connected, 3 disconnecting) and "error 1" (no valid
// configuration) lines on its own.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace Hydra
{
	internal static class Program
	{
		private const long RxBytesPerSecond = 64 * 1024;
		private const long TxBytesPerSecond = 16 * 1024;

		private static StreamWriter mWriter;
		private static string mConfiguration;
		private static bool mConnected;
		private static Guid mSessionId;
		private static readonly Stopwatch mConnectedTime = new Stopwatch();

		private static int Main(string[] args)
		{
			string eventName = args.Where(a => a.StartsWith("--event=", StringComparison.Ordinal)).Select(a => a.Substring(8)).FirstOrDefault();
			if (string.IsNullOrEmpty(eventName))
				return 2;

			using (var channel = new NamedPipeServerStream("hydra-" + eventName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.None, 0, 0, ClientAccess()))
			{
				if (EventWaitHandle.TryOpenExisting(eventName, out EventWaitHandle ready))
				{
					using (ready)
						ready.Set();
				}

				channel.WaitForConnection();
				var reader = new StreamReader(channel, Encoding.UTF8);
				mWriter = new StreamWriter(channel, new UTF8Encoding(false)) { AutoFlush = true };
				Send("state 0");

				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] words = line.Split(new[] { ' ' }, 2);
					if (!Answer(words[0], words.Length > 1 ? words[1] : string.Empty))
						break;
				}
			}
			return 0;
		}

		/// <summary>
		/// Answers one command; false once the engine has stopped.
		/// </summary>
		private static bool Answer(string command, string argument)
		{
			switch (command)
			{
				case "config":
					mConfiguration = Encoding.UTF8.GetString(Convert.FromBase64String(argument));
					Send("ok");
					break;
				case "device":
					Send("ok 1");
					break;
				case "storage":
				case "set":
				case "interface":
				case "dns":
				case "protect":
				case "release":
					Send("ok");
					break;
				case "start":
					Send("ok");
					Start();
					break;
				case "traffic":
					long seconds = mConnectedTime.ElapsedMilliseconds;
					Send("ok " + seconds * RxBytesPerSecond / 1000 + " " + seconds * TxBytesPerSecond / 1000);
					break;
				case "info":
					Send(mConnected ? "ok c=localhost,0,127.0.0.1,0,0" : "ok");
					break;
				case "session":
					Send("ok " + mSessionId);
					break;
				case "version":
					Send("ok 1.0.0.0");
					break;
				case "stop":
					Send("ok");
					Send("state 3");
					mConnected = false;
					mConnectedTime.Stop();
					Send("state 0");
					return false;
				default:
					Send("fail unknown command " + command);
					break;
			}
			return true;
		}

		private static void Start()
		{
			// The engine takes a JSON object as configuration.
			if (mConfiguration == null || !mConfiguration.TrimStart().StartsWith("{", StringComparison.Ordinal))
			{
				Send("error 1");
				return;
			}

			mSessionId = Guid.NewGuid();
			Send("state 1");
			Thread.Sleep(100);
			mConnected = true;
			mConnectedTime.Start();
			Send("state 2");
		}

		private static void Send(string line) => mWriter.WriteLine(line);

		/// <summary>
		/// On Windows the engine may run as the service's account: signed-in users may then still use
		/// its pipe. Elsewhere the pipe keeps the default access.
		/// </summary>
		private static PipeSecurity ClientAccess()
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return null;

			var security = new PipeSecurity();
			security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null), PipeAccessRights.ReadWrite, AccessControlType.Allow));
			security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
			return security;
		}
	}
}
