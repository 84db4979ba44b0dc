/*
 * Lists bandwidth limit states, from Limited through three reached-limit levels to Unlimited.
 */
namespace Velbelor.Windows.Services.Bandwidth
{
    public enum BandwidthLimitState
    {
        Limited,
        Reached50Limit,
        Reached80Limit,
        Reached100Limit,
        Unlimited
    }
}
