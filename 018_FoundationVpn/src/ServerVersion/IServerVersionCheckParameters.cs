/*
 * Gives the server URL for version checks, with an event that passes a new URL.
 */
using Foundation.Common;
using System;

namespace Foundation.Vpn.ServerVersion
{
    public interface IServerVersionCheckParameters
    {
        event ValueEventHandler<Uri> ServerUrlChanged;

        Uri ServerUrl { get; }
    }
}
