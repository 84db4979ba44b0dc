using System.Collections.Generic;

namespace Foundation.Vpn
{
	/// <summary>
	/// Connection diagnostics.
	/// </summary>
	public sealed class ConnectionDiagnostics
	{
		/// <summary>
		/// The list doubles as the lock object, so adding and reading errors can happen from
		/// different threads.
		/// </summary>
		private readonly List<string> detectionErrorLogs = new List<string>();

		/// <summary>
		/// Gets error messages.
		/// </summary>
		public IReadOnlyList<string> ErrorMessages
		{
			// Returns a copy, so callers can enumerate it while other threads keep adding errors.
			get { lock (this.detectionErrorLogs) { return this.detectionErrorLogs.ToArray(); } }
		}

		/// <summary>
		/// Add error message.
		/// </summary>
		/// <param name="message">Message.</param>
		public void AddError(string message)
		{
			lock (this.detectionErrorLogs) { this.detectionErrorLogs.Add(message); }
		}
	}
}
