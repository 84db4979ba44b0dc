/*
 * Declares one query that returns which DynamicSpaceType should be shown now.
 */
namespace Velbelor.Windows.Services.DynamicSpace
{
    public interface IDynamicSpaceService
    {
        DynamicSpaceType GetDynamicSpaceToShow();
    }
}
