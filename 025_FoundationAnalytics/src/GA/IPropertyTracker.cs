/*
 * Takes a hit builder and handles the hit asynchronously through the returned Task.
 */
using System.Threading.Tasks;
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.GA;

public interface IPropertyTracker
{
    Task Track(HitBuilder builder);
}
