/*
 * Entry point that bundles a provider's version with its VPN, account and payment managers.
 */
using System;

namespace Foundation.Vpn.Common
{
    public interface IVpnServiceProvider
    {
        Version Version { get; }

        IVpnManager VpnManager { get; }

        IAccountManager AccountManager { get; }

        IPaymentManager PaymentManager { get; }
    }
}
