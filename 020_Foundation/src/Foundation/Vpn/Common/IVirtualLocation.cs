/*
 * Read-only description of a selectable virtual location: its title, code and country.
 */
namespace Foundation.Vpn.Common
{
    public interface IVirtualLocation
    {
        string Title { get; }

        string Code { get; }

        string Country { get; }
    }
}
