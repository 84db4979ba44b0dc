using System;

namespace Foundation.Common.Ipc
{
	/// <summary>
	/// A started IPC server; disposing it stops its listeners.
	/// </summary>
	public interface IIpcServerInstance : IDisposable, IAsyncDisposable
	{
	}
}
