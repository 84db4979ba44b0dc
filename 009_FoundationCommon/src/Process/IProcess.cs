using System;

namespace Foundation.Common.Process
{
	/// <summary>
	/// A running process as the process manager hands it out.
	/// </summary>
	public interface IProcess : IDisposable
	{
		nint Handle { get; }
	}
}
