/*
 * Holds parsed startup options; Reason keeps its initial value unless an argument overrides it.
 */
using System;

namespace Velbelor.Windows.Interface
{
    public sealed class StartupArgs
    {
        public string Reason { get; set; } = "m_icon";
        public Uri CustomUri { get; set; }
    }
}
