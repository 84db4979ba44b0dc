/*
 * Supplies the tracking domains provider with the API call name, which it reads from the string
 * pool at index 0.
 */
using Foundation.Installer.Common.Tracking;

namespace Velbelor.Installer.Shared
{
    public class TrackingApiCallSource : ITrackingApiCallSource
    {
        public TrackingApiCallSource()
        {
        }

        public string ApiCallName
        {
            get
            {
                return StringPool.Strings.itRyxKUh5p(0);
            }
        }
    }
}
