using Foundation.Annotations;

namespace Foundation.Common
{
	/// <summary>
	/// Adds extension methods to the <see cref="Reason"/> class.
	/// </summary>
	/// <remarks>Also see <see cref="ReasonExtensions"/>.</remarks>
	/// <seealso cref="Reason.ReasonTrigger"/>
	[PublicAPI]
	public static class ReasonExtensions
	{
		/// <summary>
		/// Verifies whether the exclusion was automatically by the framework
		/// as the result of the verification of a requirement within a
		/// business rule within a reminder implementation.
		/// </summary>
		public static bool IsAutomatic(this Reason reason)
		{
			Check.NotNull(reason, nameof(reason));

			// Unknown and Manual both give false here.
			return reason.Trigger == Reason.ReasonTrigger.Automatic;
		}

		/// <summary>
		/// Verifies whether the exclusion was triggered by the user.
		/// </summary>
		public static bool IsManual(this Reason reason)
		{
			Check.NotNull(reason, nameof(reason));

			// A manual exclusion recorded with Unknown gives false here.
			return reason.Trigger == Reason.ReasonTrigger.Manual;
		}
	}
}
