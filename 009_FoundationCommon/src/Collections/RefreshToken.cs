using System;

using Foundation.Annotations;

namespace Foundation.Common.Collections
{
	/// <summary>
	/// Allows manually triggering a refresh of an <see cref="IObservableReadOnlyCollection{T}" />. Manually triggering refreshes have to be implemented by the
	/// receiving collection
	/// </summary>
	public sealed class RefreshToken
	{
		/// <summary>
		/// Collections that support manual refresh subscribe here; with no subscriber Refresh does
		/// nothing.
		/// </summary>
		internal event EventHandler RefreshRequested;

		/// <summary>
		/// Manually triggers a refresh event
		/// </summary>
		public void Refresh()
		{
			RefreshRequested?.Invoke(this, System.EventArgs.Empty);
		}
	}
}
