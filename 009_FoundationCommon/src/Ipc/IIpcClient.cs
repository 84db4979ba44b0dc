/*
 * Contract that sends a byte message under a name and asynchronously returns the response bytes.
 */
namespace Foundation.Common.Ipc;

using System;
using System.Threading;
using System.Threading.Tasks;

public interface IIpcClient
{
    Task<ReadOnlyMemory<byte>> SendMessageAsync(string name, byte[] message, CancellationToken cancellationToken);
}
