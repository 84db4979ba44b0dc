/*
 * Base contract for auto conditions, exposing only whether a condition is innermost.
 */
namespace Foundation.Vpn.Auto
{
    public interface IVpnAutoCondition
    {
        bool IsInnermost { get; }
    }
}
