using Foundation.Common;

namespace Velbelor.Windows.Services.UserIP
{
    /// <summary>
    /// Current IP information, with Update refreshing it and raising UserIPInformationChanged.
    /// </summary>
    public interface IUserIPInformationService
    {
        event ValueEventHandler<UserIPInformation> UserIPInformationChanged;

        // User's ip information property.
        UserIPInformation UserIPInformation { get; }

        //Updates User's information about current IP
        void Update();
    }
}
