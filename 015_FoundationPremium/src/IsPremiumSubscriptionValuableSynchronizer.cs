using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Composition;

namespace Foundation.Premium
{
	/// <summary>
	/// Keeps the "is premium" value that PremiumModule publishes in step with the user status.
	/// </summary>
	internal sealed class IsPremiumSubscriptionValuableSynchronizer : IModuleScopeService
	{
		private readonly IUserStatus _userStatus;
		private readonly IValuable<Bool> _isPremium;

		public IsPremiumSubscriptionValuableSynchronizer(IUserStatus userStatus, IValueProviderCatalog valueProviderCatalog)
		{
			_userStatus = Check.NotNull(userStatus, nameof(userStatus));
			_isPremium = (IValuable<Bool>)Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog)).Get<Bool>("is premium");
		}

		public void Initialize()
		{
			_userStatus.StatusChanged += (sender, args) => Synchronize();
			Synchronize();
		}

		private void Synchronize()
		{
			_isPremium.Value = _userStatus.IsPremium;
		}
	}
}
