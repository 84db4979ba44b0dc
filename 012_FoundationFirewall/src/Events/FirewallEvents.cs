using System;
using System.Net;
using Foundation.Common;

namespace Foundation.Firewall.Events
{
	/// <summary>
	/// A UDP datagram the filtering thread saw.
	/// </summary>
	public interface IUdpDataEventParameters
	{
		IPEndPoint RemoteEndPoint { get; }

		ReadOnlyMemory<byte> Data { get; }
	}

	public interface IUdpEvents
	{
		event ValueEventHandler<IUdpDataEventParameters> Receive;
	}

	public interface ITcpEvents
	{
	}

	public interface IIPEvents
	{
	}

	public interface IFilteringThreadEvents
	{
	}

	/// <summary>
	/// The internal interfaces are the side the filtering thread raises the events through.
	/// </summary>
	internal interface IUdpEventsInternal : IUdpEvents
	{
	}

	internal interface ITcpEventsInternal : ITcpEvents
	{
	}

	internal interface IIPEventsInternal : IIPEvents
	{
	}

	internal interface IFilteringThreadEventsInternal : IFilteringThreadEvents
	{
	}

	internal sealed class UdpEventsMediator : IUdpEventsInternal
	{
		public event ValueEventHandler<IUdpDataEventParameters> Receive;
	}

	internal sealed class TcpEventsMediator : ITcpEventsInternal
	{
	}

	internal sealed class IPEventsMediator : IIPEventsInternal
	{
	}

	internal sealed class FilteringThreadEventsMediator : IFilteringThreadEventsInternal
	{
	}
}
