using System;

namespace Foundation.Common.Power
{
	/// <summary>
	/// Keeps the computer awake until disposed.
	/// </summary>
	public interface IPreventSleepTask : IDisposable
	{
	}
}
