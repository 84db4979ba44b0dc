/*
 * Shows the first-run privacy policy and terms space until its shown flag is stored, and a
 * randomly chosen space type afterwards.
 */
using Foundation.Vpn.VelbeLor;

namespace Velbelor.Windows.Logic.DynamicSpace
{
    public sealed class DynamicSpaceManager : IDynamicSpaceManager
    {
        public DynamicSpaceTypes GetDynamicSpaceToShow()
        {
            if (FirstRunPrivacyPolicyAndTosService.Instance.WasPpTosShown())
            {
                // A random value from 1 to 3 is cast straight to DynamicSpaceTypes.
                return (DynamicSpaceTypes)Utility.GetRandom(1, 3);
            }

            return DynamicSpaceTypes.FirstRunPrivacyPolicyAndTos;
        }
    }
}
