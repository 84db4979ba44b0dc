/*
 * Carries one label's key, its current and default value, and the Temp flag passed to storage.
 */
namespace Velbelor.Windows.Logic.CRF.Labels
{
	public sealed class Label<T>
	{
		public string Key { get; set; }

		public T DefaultValue { get; set; }

		public T Value { get; set; }

		public bool Temp { get; set; }
	}
}
