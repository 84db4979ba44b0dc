namespace Foundation.ExtProc.Hydra;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

/// <summary>
/// The hosts the engine reached (Connected) and those it failed to reach (Failed), each with the
/// addresses it tried. On the control channel every address is one token
/// "c=host,error,address,state,detail" (or "f=" for a failed host); a host without addresses is
/// "c=host,error".
/// </summary>
public sealed class ConnectionInfo
{
	public ConnectionInfo(IReadOnlyList<ConnectionHostInfo> connected, IReadOnlyList<ConnectionHostInfo> failed)
	{
		Connected = connected;
		Failed = failed;
	}

	public IReadOnlyList<ConnectionHostInfo> Connected { get; }

	public IReadOnlyList<ConnectionHostInfo> Failed { get; }

	internal static ConnectionInfo Parse(string text)
	{
		var tokens = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		return new ConnectionInfo(ParseHosts(tokens, "c="), ParseHosts(tokens, "f="));
	}

	private static IReadOnlyList<ConnectionHostInfo> ParseHosts(string[] tokens, string prefix)
	{
		// Tokens of one host share its name and error; each adds one address to it.
		return tokens
			.Where(t => t.StartsWith(prefix, StringComparison.Ordinal))
			.Select(t => t.Substring(prefix.Length).Split(','))
			.GroupBy(f => f[0])
			.Select(g => new ConnectionHostInfo(g.Key, ToInt(g.First()[1]), g
				.Where(f => f.Length == 5)
				.Select(f => new ConnectionAddressInfo(IPAddress.Parse(f[2]), ToInt(f[3]), ToInt(f[4])))
				.ToList()))
			.ToList();
	}

	private static int ToInt(string value) => int.Parse(value, CultureInfo.InvariantCulture);

	public override string ToString()
	{
		return "connected: " + string.Join("; ", Connected) + " failed: " + string.Join("; ", Failed);
	}
}

public sealed class ConnectionHostInfo
{
	public ConnectionHostInfo(string hostName, int error, IReadOnlyList<ConnectionAddressInfo> addresses)
	{
		HostName = hostName;
		Error = error;
		Addresses = addresses;
	}

	public string HostName { get; }

	public int Error { get; }

	public IReadOnlyList<ConnectionAddressInfo> Addresses { get; }

	public override string ToString() => HostName + " (" + Error + ") " + string.Join(", ", Addresses);
}

public sealed class ConnectionAddressInfo
{
	public ConnectionAddressInfo(IPAddress address, int state, int errorDetail)
	{
		Address = address;
		State = state;
		ErrorDetail = errorDetail;
	}

	public IPAddress Address { get; }

	public int State { get; }

	public int ErrorDetail { get; }

	public override string ToString() => Address + " " + State + "/" + ErrorDetail;
}
