using System;

namespace Foundation.Common.Networking
{
	/// <summary>
	/// A network the machine is connected to, known by the adapter that reaches it.
	/// </summary>
	public sealed class ConnectedNetwork
	{
		public Guid AdapterId { get; set; }
	}
}
