namespace Velbelor.Windows.Services.DynamicSpace
{
	/// <summary>
	/// Gdpr service interface.
	/// </summary>
	public interface IGdprService
	{
		/// <summary>
		/// Defines if GDPR notice popup was already shown to user.
		/// </summary>
		bool WasGdprNoticeShown();
		
		/// <summary>
		/// Sets GDPR notice popup as shown.
		/// </summary>
		void SetGdprNoticeShown();
	}
}
