/*
 * The two account tiers: free and premium.
 */
namespace Velbelor.Windows.Logic.Identity
{
    public enum UserType
    {
        Free,
        Premium
    }
}
