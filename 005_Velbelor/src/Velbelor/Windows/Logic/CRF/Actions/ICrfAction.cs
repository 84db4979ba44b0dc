/*
 * Contract for a CRF action that exposes only its name as a read-only string.
 */
namespace Velbelor.Windows.Logic.CRF.Actions
{
    public interface ICrfAction
    {
        string Name { get; }
    }
}
