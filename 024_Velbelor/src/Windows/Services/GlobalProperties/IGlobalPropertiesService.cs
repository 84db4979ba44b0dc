/*
 * Declares an Initialize call and a way to add a global property as a string key with any object
 * value.
 */
namespace Velbelor.Windows.Services.GlobalProperties
{
    public interface IGlobalPropertiesService
    {
        void Initialize();
        void AddGlobalProperty(string key, object value);
    }
}
