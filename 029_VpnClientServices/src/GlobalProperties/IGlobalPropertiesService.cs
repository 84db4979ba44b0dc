/*
 * Declares an initialization step and adding keyed global property values.
 */
namespace Velbelor.Windows.Services.GlobalProperties
{
	public interface IGlobalPropertiesService
	{
		void Initialize();
		void AddGlobalProperty(string key, object value);
	}
}
