using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Rpc.Subscription;

namespace Velbelor.Windows.Services.Subscription
{
	/// <summary>
	/// Type of user.
	/// </summary>
	public enum UserType
	{
		/// <summary>
		/// Free user.
		/// </summary>
		Free,
		/// <summary>
		/// Premium user.
		/// </summary>
		Premium
	}

	/// <summary>
	/// Handles retrieving the user and subscription data from GDrive.
	/// </summary>
	public interface ISubscriptionService
	{
		/// <summary>
		/// Gets a collection of available product infos. May be null or empty if service was not initialized.
		/// </summary>
		ICollection<ProductInfo> AvailableProducts { get; }

		/// <summary>
		/// Gets the subscription info or null if service was not initialized.
		/// </summary>
		SubscriptionInfo SubscriptionInfo { get; }

		/// <summary>
		/// Attempts to update subscription configuration from GDrive and merge it with existing one.
		/// <remarks>
		/// Can throw an exception if configuration was not stored locally and connection to GDrive API fails.
		/// In this case the service is probably not functional or default (!) subscription configuration will be used from current release.
		/// May return modified configuration (modification may be forced by license).
		/// <see cref="SubscriptionConfiguration" />
		/// <seealso cref="AvailableProducts" />
		/// <seealso cref="AvailableProductsChanged" />
		/// </remarks>
		/// </summary>
		Task UpdateSubscriptionConfiguration();

		/// <summary>
		/// Attempts to update subscription configuration from GDrive and merge it with existing one.
		/// <remarks>
		/// Can throw an exception if connection to GDrive API fails.
		/// May return modified subscription information (modification may be forced by license).
		/// <see cref="SubscriptionInfo" />
		/// <seealso cref="SubscriptionInfoChanged" />
		/// </remarks>
		/// </summary>
		Task UpdateSubscriptionInfo();

		/// <summary>
		/// Emits when <see cref="AvailableProducts" /> collection has changed.
		/// </summary>
		event ValueEventHandler<ICollection<ProductInfo>> AvailableProductsChanged;

		/// <summary>
		/// Emits when <see cref="SubscriptionInfo" /> has changed.
		/// </summary>
		event ValueEventHandler<SubscriptionInfo> SubscriptionInfoChanged;
	}

	/// <summary>
	/// Adds the raw configuration for use inside this assembly only; consumers should check for
	/// null before initialization completes.
	/// </summary>
	internal interface ISubscriptionServiceInternal : ISubscriptionService
	{
		/// <summary>
		/// Gets the subscription config or null if service was not initialized.
		/// </summary>
		SubscriptionConfiguration SubscriptionConfiguration { get; }
	}
}
