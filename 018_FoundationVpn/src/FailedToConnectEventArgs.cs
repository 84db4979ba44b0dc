using Foundation.Annotations;
using Foundation.Common;
using System;

namespace Foundation.Vpn
{
	/// <summary>
	/// Failed-to-connect event argument.
	/// </summary>
	public sealed class FailedToConnectEventArgs : EventArgs
	{
		private readonly Reason connectionReason;
		private readonly Exception exception;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="connectionReason">Connection reason.</param>
		/// <param name="exception">Exception.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public FailedToConnectEventArgs(Reason connectionReason, Exception exception)
		{
			// Both the reason and the exception must be present; handlers can read them without
			// null checks.
			Check.NotNull(connectionReason, nameof(connectionReason));
			Check.NotNull(exception, nameof(exception));

			// Fields are readonly, so the arguments stay as they were when the failure was
			// reported.
			this.connectionReason = connectionReason;
			this.exception = exception;
		}

		/// <summary>
		/// Gets connection reason.
		/// </summary>
		public Reason ConnectionReason => this.connectionReason;

		/// <summary>
		/// Gets exception.
		/// </summary>
		public Exception Exception => this.exception;

	}
}
