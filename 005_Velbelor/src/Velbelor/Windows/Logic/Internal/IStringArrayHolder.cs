/*
 * Declares an internal contract for anything holding a settable string array.
 */
namespace Velbelor.Windows.Logic.Internal
{
	internal interface IStringArrayHolder
	{
		string[] Values
		{
			get;
			set;
		}
	}
}
