/*
 * Network kinds: Wireless is 0, Lan is 1 and Cellular is 2, while Invalid sits at Int32.MaxValue -
 * 1.
 */
using System;

namespace Foundation.Vpn.Identity
{
    public enum NetworkType
    {
        Wireless = 0,
        Lan,
        Cellular,
        Invalid = Int32.MaxValue - 1
    }
}
