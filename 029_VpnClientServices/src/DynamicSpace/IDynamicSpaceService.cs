namespace Velbelor.Windows.Services.DynamicSpace
{
	/// <summary>
	/// Dynamic space types which defines analytics event name and popup behavior.
	/// </summary>
	public enum DynamicSpaceType
	{
		/// <summary>
		/// Dynamic space is not shown.
		/// </summary>
		None,

		/// <summary>
		/// Facebook "Like" event was reported to client UI (via Hydra).
		/// </summary>
		LikeFacebook,

		/// <summary>
		/// Facebook "Share" event was reported to client UI (via Hydra).
		/// </summary>
		ShareFacebook,

		/// <summary>
		/// Twitter "Tweet" event was reported to client UI (via Hydra).
		/// </summary>
		ShareTwitter,

		/// <summary>
		/// GDPR notice colors event was reported to client UI (via Hydra).
		/// </summary>
		GdprNotice
	}

	/// <summary>
	/// Handles all dynamic tasks.
	/// </summary>
	public interface IDynamicSpaceService
	{
		/// <summary>
		/// Returns None when nothing should be shown.
		/// </summary>
		DynamicSpaceType GetDynamicSpaceToShow();
	}
}
