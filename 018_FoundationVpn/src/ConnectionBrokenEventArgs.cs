using Foundation.Annotations;
using System;

namespace Foundation.Vpn
{
	/// <summary>
	/// Connection broken event argument.
	/// </summary>
	public sealed class ConnectionBrokenEventArgs : EventArgs
	{
		private readonly bool isInternalError;
		private readonly string message;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="isInternalError">Status of internal connection error flag.</param>
		/// <param name="message">Message.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public ConnectionBrokenEventArgs(bool isInternalError, string message)
		{
			// A null message is rejected here, so Message is never null for consumers of the
			// event.
			Check.NotNull(message, nameof(message));

			// Both values are set once; the event argument cannot change after it is raised.
			this.isInternalError = isInternalError;
			this.message = message;
		}

		/// <summary>
		/// Gets status of internal connection error flag.
		/// </summary>
		public bool IsInternalError => this.isInternalError;

		/// <summary>
		/// Gets message.
		/// </summary>
		public string Message => this.message;
	}
}
