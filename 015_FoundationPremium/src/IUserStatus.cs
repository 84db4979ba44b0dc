using System;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;

namespace Foundation.Premium
{
	/// <summary>
	/// What the user holds, read from the packages of the subscription status.
	/// </summary>
	public interface IUserStatus
	{
		event EventHandler StatusChanged;

		IValueProvider<SubscriptionStatus> Subscription { get; }

		bool IsPremium { get; }

		bool IsLifetime { get; }

		bool IsBusiness { get; }

		bool IsAnonymous { get; }
	}
}
