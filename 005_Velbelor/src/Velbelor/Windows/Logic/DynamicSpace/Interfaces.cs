/*
 * Dynamic space kinds and a manager that picks one to show.
 */
namespace Velbelor.Windows.Logic.DynamicSpace
{
    /// <summary>
    /// Values start at 1, so default(DynamicSpaceTypes), which is 0, matches no named member.
    /// </summary>
    public enum DynamicSpaceTypes
    {
        LikeFacebook = 1,
        ShareFacebook = 2,
        ShareTwitter = 3,
        FirstRunPrivacyPolicyAndTos = 4
    }

    public interface IDynamicSpaceManager
    {
        DynamicSpaceTypes GetDynamicSpaceToShow();
    }
}
