/*
 * Gives the server load URL, with an event that passes a new URL.
 */
using Foundation.Common;
using System;

namespace Foundation.Vpn.ServerLoad
{
    public interface IServerLoadParameters
    {
        event ValueEventHandler<Uri> ServerLoadUriChanged;

        Uri ServerLoadUrl { get; }
    }
}
