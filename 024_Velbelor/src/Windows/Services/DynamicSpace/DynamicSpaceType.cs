/*
 * Lists what the dynamic space can hold: None, Facebook like, Facebook share, Twitter share or a
 * GDPR notice.
 */
namespace Velbelor.Windows.Services.DynamicSpace
{
    public enum DynamicSpaceType
    {
        None,
        LikeFacebook,
        ShareFacebook,
        ShareTwitter,
        GdprNotice
    }
}
