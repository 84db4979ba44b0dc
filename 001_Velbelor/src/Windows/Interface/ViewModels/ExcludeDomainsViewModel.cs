/*
 * Backs a settings screen where the user keeps a list of domains to exclude, plus a master switch,
 * both loaded from and saved to the user settings service. OnNavigatedTo copies the stored values
 * into bindable properties, and each toggle, add or delete then calls UpdateButtonsState. That
 * method compares the edited state with the stored one to decide whether an Apply button is shown,
 * which only happens while traffic is diverted. Leaving the screen always saves. Going back with
 * pending changes first opens a reconnect dialog that saves, stops and restarts the connection.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;

using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Velbelor.Windows.Services.UserSettings;

using Foundation.Common;
using Foundation.Vpn.Common;

using NLog;

using Prism.Commands;
using Prism.Regions;

using Unity;

#endregion

namespace Velbelor.Windows.Interface.ViewModels
{
	internal sealed class ExcludeDomainsViewModel : VelbelorViewModelBase, IDataErrorInfo
	{
		#region

		private static readonly ILogger                                            Logger;
		/// <summary>
		/// Checks a whole bare host name, with the input lower-cased first, after it has been
		/// pulled out of a URL by RxGetHost.
		/// </summary>
		private static readonly Regex                                              RxGet2LQDomain;
		private static readonly Regex                                              RxGetHost;
		/// <summary>
		/// Case-insensitive on Domain and exact on Excluded, so two entries differing only in
		/// letter case count as equal when deciding whether Apply is needed.
		/// </summary>
		private static readonly IEqualityComparer<ExcludedDomain>                 DomainComparer;

		#endregion

		#region

		private          string                                                    _domain;
		/// <summary>
		/// Gates validation messages so that errors appear only after an add attempt; the Domain
		/// setter clears it on every edit.
		/// </summary>
		private          bool                                                      _isDomainValid;
		private          ObservableCollection<ExcludeDomainItem>                   _domains;
		private          bool                                                      _excludeDomains;
		private          bool                                                      _isApplyButtonVisible;
		private          bool                                                      _isAddDomainVisible;
		private          IUserSettingsService                                      _userSettingsService;
		private          IDialogService                                            _dialogService;
		private          INetworkStateAwareness                                    _networkStateAwareness;

		#endregion

		#region  Public Properties

		/// <summary>
		/// Master switch for exclusion, compared against the stored setting in IsApplyButtonNeed.
		/// </summary>
		public bool ExcludeDomains
		{
			get { return _excludeDomains; }
			set { SetProperty(ref _excludeDomains, value); }
		}

		public string Domain
		{
			get { return _domain; }
			set
			{
				_isDomainValid = false;
				SetProperty(ref _domain, value);
			}
		}

		public ObservableCollection<ExcludeDomainItem> Domains
		{
			get { return _domains; }
			set { SetProperty(ref _domains, value); }
		}

		public bool IsApplyButtonVisible
		{
			get { return _isApplyButtonVisible; }
			set { SetProperty(ref _isApplyButtonVisible, value); }
		}

		public bool IsAddDomainVisible
		{
			get { return _isAddDomainVisible; }
			set { SetProperty(ref _isAddDomainVisible, value); }
		}

		#endregion

		#region Commands

		/// <summary>
		/// Each getter builds a new DelegateCommand, so the view receives a fresh instance every
		/// time it reads the property.
		/// </summary>
		public ICommand ExcludeDomainsCommand
		{
			get { return new DelegateCommand(HandleExcludeDomainsCommand); }
		}

		public ICommand AddDomainCommand
		{
			get { return new DelegateCommand<UIEventDescription>(HandleAddDomainCommand); }
		}

		public ICommand BeginAddDomainCommand
		{
			get { return new DelegateCommand<UIEventDescription>(HandleBeginAddDomainCommand); }
		}

		public ICommand CancelAddDomainCommand
		{
			get { return new DelegateCommand<UIEventDescription>(HandleCancelAddDomainCommand); }
		}
		#endregion

		#region IDataErrorInfo Members

		public string Error
		{
			get { return null; }
		}

		[Dependency]
		internal IUserSettingsService UserSettingsService
		{
			get { return _userSettingsService; }
			set { _userSettingsService = value; }
		}

		[Dependency]
		internal IDialogService DialogService
		{
			get { return _dialogService; }
			set { _dialogService = value; }
		}

		[Dependency]
		internal INetworkStateAwareness NetworkStateAwareness
		{
			get { return _networkStateAwareness; }
			set { _networkStateAwareness = value; }
		}

		public string this[string columnName]
		{
			get
			{
				string ret = null;
				if (columnName == nameof(Domain) && _isDomainValid)
				{
					string host;
					if (!Get2LQDomain(Domain, out host) || !Is2LQDomain(host))
					{
						ret = VelbelorResources.ExcludeDomains_InvalidDomainMessage;
					}
					else if (Domains.FirstOrDefault(x => string.Equals(x.Domain, host, StringComparison.OrdinalIgnoreCase)) != null)
					{
						ret = VelbelorResources.ExcludeDomains_DomainAlreadyExists;
					}
				}
				return ret;
			}
		}
		#endregion

		#region

		/// <summary>
		/// Requires the regex match to span the whole lower-cased string, so a valid prefix
		/// followed by stray characters is rejected; null or whitespace input returns false.
		/// </summary>
		private static bool Is2LQDomain(string domain)
		{
			if (string.IsNullOrWhiteSpace(domain))
			{
				return false;
			}
			domain = domain.ToLowerInvariant();
			Match match = RxGet2LQDomain.Match(domain);
			return match.Success && match.Length == domain.Length;
		}

		#endregion

		#region

		/// <summary>
		/// Accepts either an http or https URL, which must include a slash after the host, or an
		/// IPv4 address with optional port and path. It outputs the named host group, and only when
		/// the match covers the entire input.
		/// </summary>
		private static bool Get2LQDomain(string url, out string domain)
		{
			if (string.IsNullOrEmpty(url))
			{
				domain = null;
				return false;
			}
			Match match = RxGetHost.Match(url);
			if (!match.Success || match.Length != url.Length)
			{
				domain = null;
				return false;
			}
			domain = match.Groups["host"].Value;
			return true;
		}

		#endregion

		#region

		public override void OnNavigatedTo(NavigationContext navigationContext)
		{
			Check.ThrowOnNull(navigationContext, nameof(navigationContext));

			base.OnNavigatedTo(navigationContext);

			Notes = (string)navigationContext.Parameters[VelbelorViewModelBase.ScreenPath];
			TrackUIViewEvent(VelbelorConstants.PlacementMain, Notes);

			// Loads a working copy; nothing reaches the settings service until SaveSettings runs.
			ExcludeDomains = UserSettingsService.ExcludeDomains.Value;
			Domain         = string.Empty;
			Domains        = new ObservableCollection<ExcludeDomainItem>(UserSettingsService.ExcludedDomainsList.Value.Select(CreateDomainItem));

			// Subscribed here and removed in OnNavigatedFrom, so Apply visibility tracks
			// connection changes only while the screen is shown.
			NetworkStateAwareness.IsTrafficDivertedChanged += HandleIsTrafficDivertedChanged;

			UpdateButtonsState();
		}

		#endregion

		#region

		public override void OnNavigatedFrom(NavigationContext navigationContext)
		{
			Check.ThrowOnNull(navigationContext, nameof(navigationContext));

			base.OnNavigatedFrom(navigationContext);

			// Runs on every navigation away, so edits are stored even if the user declines the
			// reconnect dialog; they take effect on a later connection.
			SaveSettings();

			NetworkStateAwareness.IsTrafficDivertedChanged -= HandleIsTrafficDivertedChanged;
		}

		#endregion

		#region

		protected override void GoBack(UIEventDescription description)
		{
			if (IsApplyButtonVisible)
			{
				// The dialog receives the callback under the "GoBackCommand" key; it reconnects
				// and only then performs the base navigation.
				NavigationParameters parameters = new NavigationParameters { { "GoBackCommand", new Func<UIEventDescription, Task>(async d =>
				{
					await ApplyAndReconnect(description);
					base.GoBack(description);
				}
				) } };
				DialogService.Show<ReconnectDialog>(parameters, false);
			}
			else
			{
				base.GoBack(description);
			}
		}

		#endregion

		#region

		private void HandleBeginAddDomainCommand(UIEventDescription description)
		{
			// Setting Domain also clears _isDomainValid, so a new add session starts without a
			// stale error.
			Domain        = null;
			IsAddDomainVisible = true;
		}

		#endregion

		#region

		private void HandleCancelAddDomainCommand(UIEventDescription description)
		{
			Domain        = null;
			IsAddDomainVisible = false;
		}

		#endregion

		#region

		private void HandleDomainActivationChanged(ExcludeDomainItem value)
		{
			TrackExcludeDomainSwitchEvent("domain", value.IsEnabled);
			UpdateButtonsState();
		}

		#endregion

		#region

		private void HandleDomainDeleteCommand(ExcludeDomainItem value)
		{
			// Comparison is by reference to the item handed back by its own delete callback.
			Domains.Remove(value);
			UpdateButtonsState();
		}

		#endregion

		#region

		private void HandleIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
		{
			UpdateButtonsState();
		}

		#endregion

		#region

		private void HandleExcludeDomainsCommand()
		{
			TrackExcludeDomainSwitchEvent("ExcludeDomains", ExcludeDomains);
			UpdateButtonsState();
		}

		#endregion

		#region

		private void HandleAddDomainCommand(UIEventDescription description)
		{
			//Hack to raise event
			_isDomainValid = true;
			RaisePropertyChanged(nameof(Domain));
			if (this[nameof(Domain)] == null && Get2LQDomain(Domain, out string domain))
			{
				// The URL-derived host is stored, not the raw text, while the analytics path
				// carries the raw entry.
				AnalyticsService.ScreenView("/settings/advanced/exclude_domains/add_domain/domain/" + Domain + "/apply");
				TrackUIClickEvent(description);
				Domains.Add(new ExcludeDomainItem(new ExcludedDomain { Domain = domain, Excluded = true }, HandleDomainActivationChanged, HandleDomainDeleteCommand));
				// Clears the input and the validation flag so the next entry begins without an
				// error.
				Domain = string.Empty;
				IsAddDomainVisible = false;
				UpdateButtonsState();
			}
		}

		#endregion

		#region

		/// <summary>
		/// A failed Stop is only logged and the restart still follows. Any exception is logged and
		/// swallowed, so the caller's base.GoBack still runs.
		/// </summary>
		private async Task ApplyAndReconnect(UIEventDescription description)
		{
			AnalyticsService.ScreenView("/settings/advanced/exclude_domains/reconnect");
			TrackUIClickEvent(description);
			try
			{
				if (!await ConnectionService.Stop("exclude_domains"))
				{
					Logger.Error("NoConnection");
				}
				SaveSettings();
				// Falls back to the default location when none is selected.
				Foundation.Vpn.Common.VpnLocation currentLocation = VirtualLocationService.CurrentLocation ?? Foundation.Vpn.Common.VpnLocation.Default;
				await ConnectionService.Start(currentLocation, "exclude_domains");
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		#endregion

		#region

		private void SaveSettings()
		{
			UserSettingsService.ExcludeDomains.Value     = ExcludeDomains;
			// Stored in the list's current order, which is the order IsApplyButtonNeed compares
			// with.
			UserSettingsService.ExcludedDomainsList.Value = Domains.Select(x => x.ToDomain()).ToArray();
			// After saving, the working state equals the stored one, so Apply hides.
			UpdateButtonsState();
		}

		#endregion

		#region

		private void TrackExcludeDomainSwitchEvent(string action, bool enabled)
		{
			string text;
			if (!enabled)
			{
				text = "off";
			}
			else
			{
				text = "on";
			}
			// For example, action "domain" with enabled false gives
			// "/settings/advanced/exclude_domains/domain/off".
			string virtualPageView = $"/settings/advanced/exclude_domains/{action}/{text}";
			AnalyticsService.ScreenView(virtualPageView);
			IUISwitchClickEvent ee = Data.DataContract.Create<IUISwitchClickEvent>();
			ee.Action    = action;
			ee.Notes     = Notes;
			ee.Placement = VelbelorConstants.PlacementMain;
			ee.Enabled   = enabled;
			EventTracker.Track(ee);
		}

		#endregion

		#region

		private bool IsApplyButtonNeed()
		{
			// SequenceEqual is order-sensitive, so the same domains in a different order still
			// count as a change; an added and then deleted entry restores equality.
			ExcludedDomain[] data1 = Domains.Select(x => x.ToDomain()).ToArray();
			// The non-short-circuit | evaluates both comparisons every time.
			bool             isDifferent =
				ExcludeDomains != UserSettingsService.ExcludeDomains.Value |
				!data1.SequenceEqual(UserSettingsService.ExcludedDomainsList.Value, DomainComparer);
			return isDifferent;
		}
		#endregion

		#region

		private void UpdateButtonsState()
		{
			// Apply is offered only while traffic is diverted and the edits differ from what is
			// stored; otherwise a plain save on leaving is enough.
			IsApplyButtonVisible = NetworkStateAwareness.IsTrafficDiverted && IsApplyButtonNeed();
		}
		#endregion

		#region  Nested Types

		private class DomainEqualityComparer : IEqualityComparer<ExcludedDomain>
		{
			#region  IEqualityComparer<ExcludedDomain> Members

			public bool Equals(ExcludedDomain x, ExcludedDomain y)
			{
				Check.ThrowOnNull(x, nameof(x));
				Check.ThrowOnNull(y, nameof(y));
				// Both arguments must be non-null, otherwise Check throws.
				return String.Equals(x.Domain, y.Domain, StringComparison.OrdinalIgnoreCase) && x.Excluded == y.Excluded;
			}

			public int GetHashCode(ExcludedDomain obj)
			{
				Check.ThrowOnNull(obj, nameof(obj));
				// A null Domain hashes as an empty string; the XOR with the flag's hash keeps the
				// result consistent with Equals.
				return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Domain ?? string.Empty) ^ obj.Excluded.GetHashCode();
			}
			#endregion
		}

		private ExcludeDomainItem CreateDomainItem(ExcludedDomain domain)
		{
			// Wires each item's toggle and delete callbacks back to this view model so that Apply
			// visibility is refreshed.
			return new ExcludeDomainItem(domain, HandleDomainActivationChanged, HandleDomainDeleteCommand);
		}

		#endregion

		#region Static and Constant Fields
		#region Static Constructor

		static ExcludeDomainsViewModel()
		{
			Logger = LogManager.GetCurrentClassLogger();
			// Built once per type, shared by all instances.
			RxGet2LQDomain = new Regex(@"^((([\w\.-]\.)*\w+)*\.)?((([\w-]{2,})|([\w-][.][\w-]*[\w-]{2,}))$)");
			// In the host pattern, \056 is the octal escape for a literal dot.
			RxGetHost = new Regex(@"^http(s?)://(?<host>(\w:\w+@)?" +
			                      @"(?:(?:[a-z0-9-]{1,}\056)" +
			                      @"(?:[a-z]{2,}))" +
			                      @"(?:\056[a-z]{2,3})?" +
			                      @"(?:\056[a-z]{2})?)(?:/+|/" +
			                      @"[a-z0-9._/~#&=;%+?-]+[a-z0-9/#=?]{1})$|^(?<host>(25[0-5]|2[0-4][0-9]|[0-1]?\d?\d)(\.(25[0-5]|2[0-4][0-9]|[0-1]?\d?\d)){3})(:(\d+))?(/?[\w\.-/]*)*");
			DomainComparer = new DomainEqualityComparer();
		}
		#endregion
		#endregion
	}

}
