/*
 * Reduces a SubscriptionStatus to an immutable summary of user type, expiration date, device
 * counts and email. It has value equality, so owners can skip notifying when a refreshed summary
 * matches the previous one.
 */
namespace Velbelor.Windows.Services.Subscription
{
	using System;
	using System.Linq;
	using Foundation.Common.Rpc.Subscription;
	using Annotations = Foundation.Annotations;

	public sealed class SubscriptionInfo : IEquatable<SubscriptionInfo>
	{
		/// <summary>
		/// Fallback summary: a free user, expiration one year from the current UTC time, zero of
		/// one device linked, and an empty email.
		/// </summary>
		public SubscriptionInfo()
		{
			UserType = UserType.Free;
			ExpirationDate = DateTime.UtcNow.AddYears(1);
			LinkedDevices = 0;
			MaxDevices = 1;
			Email = string.Empty;
		}

		public SubscriptionInfo(SubscriptionStatus subscription)
		{
			Annotations.Check.NotNull(subscription, "subscription");

			// Picks the active package that expires soonest. For example, with active packages
			// ending in one month and in six months, the one-month package is chosen. Expired
			// packages are ignored.
			var package = subscription.Packages
				.Where(x => !x.HasExpired)
				.OrderBy(x => x.ExpirationDate)
				.FirstOrDefault();

			// Premium only when the status isn't anonymous and at least one unexpired package
			// exists.
			UserType = subscription.IsAnonymous || package == null ? UserType.Free : UserType.Premium;
			// Without a package the date is one year from now. Two summaries built at different
			// moments therefore differ in ExpirationDate and compare unequal.
			ExpirationDate = package?.ExpirationDate ?? DateTime.UtcNow.AddYears(1);
			LinkedDevices = subscription.DevicesUsed;
			MaxDevices = subscription.DevicesMax;
			// Anonymous statuses always get an empty email, which other code reads as signed out.
			Email = subscription.IsAnonymous ? string.Empty : subscription.Login;
		}

		public UserType UserType { get; }

		public DateTime ExpirationDate { get; }

		public int LinkedDevices { get; }

		public int MaxDevices { get; }

		public string Email { get; }

		public static bool operator ==(SubscriptionInfo left, SubscriptionInfo right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(SubscriptionInfo left, SubscriptionInfo right)
		{
			return !Equals(left, right);
		}

		public bool Equals(SubscriptionInfo other)
		{
			// This goes through the overloaded == and static object.Equals. For a non-null other,
			// that ends in Equals(object) with null, which returns false, so there is no
			// recursion.
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Email is compared ignoring case. All other fields must match exactly.
			return
				UserType == other.UserType
				&& ExpirationDate.Equals(other.ExpirationDate)
				&& LinkedDevices == other.LinkedDevices
				&& MaxDevices == other.MaxDevices
				&& string.Equals(Email, other.Email, StringComparison.OrdinalIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			var info = obj as SubscriptionInfo;
			return info != null && Equals(info);
		}

		public override int GetHashCode()
		{
			// Fields are mixed with the multiplier 397 inside unchecked, so overflow wraps instead
			// of throwing.
			unchecked
			{
				var hashCode = ((int) UserType * 397 ^ ExpirationDate.GetHashCode()) * 397 ^ LinkedDevices;
				hashCode = (hashCode * 397 ^ MaxDevices) * 397 ^ (Email?.GetHashCode() ?? 0);
				return hashCode;
			}
		}
	}
}
