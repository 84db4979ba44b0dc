/*
 * Supplies the button captions and ready-made button sets for CRF popups. Each set gives every
 * button an empty second argument.
 */
using System.Collections.Generic;

namespace Velbelor.Windows.Logic.CRF.Actions
{
	public static class CrfActionButtonTypes
	{
		/// <summary>
		/// These captions are mutable static fields, not constants. A set property reads them each
		/// time it builds its list, so a caption reassigned here appears in every set built
		/// afterwards.
		/// </summary>
		public static string okButtonText = "OK";

		public static string cancenButtonText = "Cancel";

		public static string submitButtonText = "Submit";

		public static string noButtonText = "No";

		public static string yesButtonText = "Yes";

		public static string rateButtonText = "Rate";

		public static string notNowButtonText = "Not Now";

		/// <summary>
		/// Each getter builds a new list on every read. A caller can therefore change the returned
		/// collection without affecting anyone else. Button order follows the list, for example OK
		/// before Cancel.
		/// </summary>
		public static ICollection<CrfActionButton> OK => new List<CrfActionButton> {
			new CrfActionButton(okButtonText, "")
		};

		public static ICollection<CrfActionButton> Submit => new List<CrfActionButton> {
			new CrfActionButton(submitButtonText, "")
		};

		public static ICollection<CrfActionButton> OKCancel => new List<CrfActionButton> {
			new CrfActionButton(okButtonText, ""),
			new CrfActionButton(cancenButtonText, "")
		};

		public static ICollection<CrfActionButton> YesNo => new List<CrfActionButton> {
			new CrfActionButton(yesButtonText, ""),
			new CrfActionButton(noButtonText, "")
		};

		public static ICollection<CrfActionButton> RateUsNotNow => new List<CrfActionButton> {
			new CrfActionButton(rateButtonText, ""),
			new CrfActionButton(notNowButtonText, "")
		};
	}
}
