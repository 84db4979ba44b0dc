/*
 * Declares a lookup that turns a country code string into a name string.
 */
namespace Velbelor.Windows.Services.VirtualLocation
{
    public interface ICountryNameResolver
    {
        string Resolve(string code);
    }
}
