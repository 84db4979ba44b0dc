/*
 * Backs a screen that edits the list of excluded domains and the on/off switch for excluding them.
 * On navigation in, it copies the switch and the stored list from user settings into bindable
 * properties, and wraps each entry in an item whose change and delete callbacks recompute the
 * dirty state. A new domain typed into Domain is validated through the IDataErrorInfo indexer only
 * after an add attempt, and is appended if valid. Edits are written back to settings on navigation
 * away, or through the reconnect dialog, which stops the connection, saves and restarts it. The
 * apply button shows only while traffic is diverted and the edits differ from the stored settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Common;
using Foundation.Vpn.Networking;
using Foundation.Vpn;
using NLog;
using Prism.Commands;
using Prism.Regions;
using Unity;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Velbelor.Windows.Services.UserSettings;

namespace Velbelor.Windows.Interface.ViewModels
    {
    internal sealed class ExcludeDomainsViewModel : VelbelorViewModelBase, IDataErrorInfo
        {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Matches one or more labels that each end in a dot, followed by a final label of 2 to 63
        /// letters or a lone '*'; '*' may appear inside labels. The pattern is unanchored, so
        /// IsFqdnValid also requires the match to span the whole string.
        /// </summary>
        private static readonly Regex FqdnRegex = new Regex(@"([0-9a-z\*][0-9a-z\-\*]{0,253}\.)+([a-z\*]{2,63}|\*)");
        private static readonly Regex ExtractDomainRegex = new Regex(@"([a-z]+://)?([^@:]+(:[^@:]+)?@)?(?<domain>[^/:@]+)(/.*)?");

        /// <summary>
        /// Compares entries with domain case ignored and the Excluded flag included; IsDirty uses
        /// it to compare the edited list with the stored one.
        /// </summary>
        private static readonly IEqualityComparer<ExcludedDomain> ChangesComparer = new ExcludedDomainFullComparer();

        private string _domain;
        private bool _isCompleted;
        private ObservableCollection<ExcludeDomainItem> _domains;
        private bool _excludeDomains;
        private bool _isApplyButtonVisible;
        private bool _isAddDomainVisible;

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
                // Clearing the flag on every edit hides validation errors while the user types;
                // errors appear again only after HandleAddDomainCommand sets it.
                _isCompleted = false;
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

        public ICommand ExcludeDomainsCommand
            {
            // Each read of this property creates a new command instance.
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

        public string Error
            {
            // No object-level error is reported; all validation goes through the indexer.
            get { return null; }
            }

        [Dependency]
        internal IUserSettingsService UserSettingsService { get; set; }

        [Dependency]
        internal IDialogService DialogService { get; set; }

        [Dependency]
        internal INetworkStateAwareness NetworkStateAwareness { get; set; }

        /// <summary>
        /// Only "Domain" is validated, and only after an add attempt. It returns the invalid
        /// message when extraction or the FQDN check fails, and the duplicate message when an
        /// existing item matches the extracted domain case-insensitively. Null means the value is
        /// acceptable.
        /// </summary>
        public string this[string name]
            {
            get
                {
                string result = null;
                if (name == nameof(Domain) && _isCompleted)
                    {
                    string domain;
                    if (!TryExtractDomain(Domain, out domain) || !IsFqdnValid(domain))
                        {
                        result = VelbelorResources.ExcludeDomains_InvalidDomainMessage;
                        }
                    else if (Domains.FirstOrDefault(x =>
                                string.Equals(x.Domain, domain, StringComparison.OrdinalIgnoreCase)) != null)
                        {
                        result = VelbelorResources.ExcludeDomains_DomainAlreadyExists;
                        }
                    }
                return result;
                }
            }

        private static bool IsFqdnValid(string fqdn)
            {
            if (string.IsNullOrWhiteSpace(fqdn))
                {
                return false;
                }

            // The regex character classes cover only lowercase letters, so the input is lowercased
            // first.
            fqdn = fqdn.ToLowerInvariant();

            var match = FqdnRegex.Match(fqdn);
            // The full-length check rejects partial matches. Example: "a.b" fails because the
            // final label "b" is shorter than two letters.
            return match.Success && match.Length == fqdn.Length;
            }

        private static bool TryExtractDomain(string source, out string domain)
            {
            if (string.IsNullOrEmpty(source))
                {
                domain = null;
                return false;
                }

            var match = ExtractDomainRegex.Match(source);
            // Requiring the match to cover the whole source rejects inputs with leftover text,
            // such as a port number.
            if (!match.Success || match.Length != source.Length)
                {
                domain = null;
                return false;
                }

            domain = match.Groups["domain"].Value;
            return true;
            }

        public override void OnNavigatedTo(NavigationContext navigationContext)
            {
            Check.NotNull(navigationContext, "navigationContext");

            base.OnNavigatedTo(navigationContext);
            // The "notes" navigation parameter is cast to string and passed along with the
            // tracking events.
            Notes = (string)navigationContext.Parameters["notes"];
            TrackUIViewEvent("Exclude domains screen", Notes);

            ExcludeDomains = UserSettingsService.ExcludeDomains.Value;

            // Setting Domain also clears _isCompleted, so the empty field starts without an error.
            Domain = string.Empty;

            // Each stored entry gets the OnChanged and OnDelete callbacks, so toggling or deleting
            // it updates the apply button.
            Domains = new ObservableCollection<ExcludeDomainItem>(
                UserSettingsService.ExcludedDomainsList.Value.Select(x =>
                    new ExcludeDomainItem(x, OnChanged, OnDelete)));

            // Each navigation in adds one handler, and OnNavigatedFrom removes it, so these two
            // methods must stay paired.
            NetworkStateAwareness.IsTrafficDivertedChanged += HandleTrafficDivertedChanged;
            UpdateDirtyState();
            }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
            {
            Check.NotNull(navigationContext, "navigationContext");

            base.OnNavigatedFrom(navigationContext);

            // Edits are saved on leaving even without Apply, but the connection is not restarted
            // here.
            ApplyDomainsChanges();
            NetworkStateAwareness.IsTrafficDivertedChanged -= HandleTrafficDivertedChanged;
            }

        protected override void GoBack(UIEventDescription description)
            {
            // When there are unapplied edits, the reconnect dialog receives a "reconnect" callback
            // that applies the edits, restarts the connection and then navigates back. In this
            // branch, navigation back happens only inside that callback.
            if (IsApplyButtonVisible)
                {
                var parameters = new NavigationParameters
                    {
                        { "reconnect", new Func<UIEventDescription, Task>(async d =>
                            {
                            await HandleApplyNowCommand(d);
                            base.GoBack(description);
                            }) }
                    };

                DialogService.Show<ReconnectDialog>(parameters);
                }
            else
                {
                base.GoBack(description);
                }
            }

        private void HandleBeginAddDomainCommand(UIEventDescription obj)
            {
            // Clearing Domain also resets _isCompleted, so the add field opens without an error.
            Domain = null;
            IsAddDomainVisible = true;
            }

        private void HandleCancelAddDomainCommand(UIEventDescription obj)
            {
            Domain = null;
            IsAddDomainVisible = false;
            }

        private void OnChanged(ExcludeDomainItem item)
            {
            ProcessSwitch("Domain switch", item.IsEnabled);
            UpdateDirtyState();
            }

        private void OnDelete(ExcludeDomainItem item)
            {
            Domains.Remove(item);
            UpdateDirtyState();
            }

        private void HandleTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
            {
            UpdateDirtyState();
            }

        private void HandleExcludeDomainsCommand()
            {
            ProcessSwitch("Exclude Domains", ExcludeDomains);
            UpdateDirtyState();
            }

        private void HandleAddDomainCommand(UIEventDescription description)
            {
            _isCompleted = true;
            // Raising PropertyChanged after setting the flag makes the view query the indexer
            // again and display any error.
            RaisePropertyChanged(nameof(Domain));

            string domain;
            // A null indexer result means the input is valid and not a duplicate; extraction runs
            // again to obtain the value to store.
            if (this["Domain"] == null && TryExtractDomain(Domain, out domain))
                {
                AnalyticsService.ScreenView("Exclude domains [ADD][" + Domain + "]");
                TrackUIClickEvent(description);
                Domains.Add(new ExcludeDomainItem(new ExcludedDomain {Domain = domain, Excluded = true}, OnChanged,
                    OnDelete));
                Domain = string.Empty;

                IsAddDomainVisible = false;

                UpdateDirtyState();
                }
            }

        /// <summary>
        /// A failed stop is only logged, and the save and restart still run. The restart uses the
        /// current virtual location, or the default when it is null. Exceptions are logged and
        /// swallowed, so the awaiting GoBack callback still navigates back.
        /// </summary>
        private async Task HandleApplyNowCommand(UIEventDescription description)
            {
            AnalyticsService.ScreenView("Exclude domains [Apply]");
            TrackUIClickEvent(description);

            try
                {
                if (!await ConnectionService.Stop("m_ui"))
                    {
                    Logger.Error("Failed to stop VPN connection, please investigate.");
                    }

                ApplyDomainsChanges();

                VpnLocation location = VirtualLocationService.CurrentLocation ?? VpnLocation.Default;
                await ConnectionService.Start(location, "m_ui");
                }
            catch (Exception e)
                {
                Logger.Error(e);
                }
            }

        private void ApplyDomainsChanges()
            {
            UserSettingsService.ExcludeDomains.Value = ExcludeDomains;
            // The stored list keeps the on-screen order, which matters because IsDirty compares
            // the lists in sequence.
            UserSettingsService.ExcludedDomainsList.Value = Domains.Select(x => x.ToDomain()).ToArray();

            // The dirty state is recomputed against the values just written.
            UpdateDirtyState();
            }

        private void ProcessSwitch(string name, bool value)
            {
            var result = value ? "ON" : "OFF";
            // Example: ProcessSwitch("Domain switch", true) produces "Exclude domains [Domain
            // switch][ON]".
            var action = string.Format(CultureInfo.InvariantCulture, "Exclude domains [{0}][{1}]", name, result);
            AnalyticsService.ScreenView(action);
            var uiSwitchClickEvent = DataContract.Create<IUISwitchClickEvent>();
            uiSwitchClickEvent.Action = name;
            uiSwitchClickEvent.Notes = Notes;
            uiSwitchClickEvent.Placement = "Exclude domains screen";
            uiSwitchClickEvent.Enabled = value;
            EventTracker.Track(uiSwitchClickEvent);
            }

        private bool IsDirty()
            {
            var domains = Domains.Select(x => x.ToDomain()).ToArray();
            bool isSwitchDirty = (ExcludeDomains != UserSettingsService.ExcludeDomains.Value);
            // SequenceEqual is order-sensitive, so reordering the list counts as a change.
            // Deleting a domain and adding it back places it at the end, which also counts as a
            // change unless it was already last.
            bool isListDirty = !domains.SequenceEqual(UserSettingsService.ExcludedDomainsList.Value, ChangesComparer);
            return isSwitchDirty || isListDirty;
            }

        private void UpdateDirtyState()
            {
            // While traffic is not diverted, the apply button stays hidden, and edits are saved
            // only on navigation away.
            IsApplyButtonVisible = NetworkStateAwareness.IsTrafficDiverted && IsDirty();
            }

        private sealed class ExcludedDomainFullComparer : IEqualityComparer<ExcludedDomain>
            {
            public bool Equals(ExcludedDomain x, ExcludedDomain y)
                {
                Check.NotNull(x, "x");
                Check.NotNull(y, "y");

                return string.Equals(x.Domain, y.Domain, StringComparison.OrdinalIgnoreCase) &&
                       x.Excluded == y.Excluded;
                }

            public int GetHashCode(ExcludedDomain obj)
                {
                if (obj == null)
                    {
                    return 0;
                    }

                // The hash combines a case-insensitive hash of the domain with the flag, matching
                // Equals; a null domain hashes like an empty one.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Domain ?? string.Empty) ^
                       obj.Excluded.GetHashCode();
                }
            }
        }
    }
