using Foundation.Annotations;
using System;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using Velbelor.Windows.Sdk.VpnConfiguration;

namespace Velbelor.Windows.Interface.ViewModels {
    public class ExcludeDomainItem : BindableBase {
        private readonly Action<ExcludeDomainItem> _onChanged;
        private readonly Action<ExcludeDomainItem> _onDelete;
        private bool _isEnabled;
        private string _domain;

        /// <summary>
        /// Either callback may be null; the matching action then skips the notification.
        /// </summary>
        public ExcludeDomainItem(ExcludedDomain domain, Action<ExcludeDomainItem> onChanged, Action<ExcludeDomainItem> onDelete) {
            Check.NotNull(domain, "domain");
            _domain = domain.Domain;
            _isEnabled = domain.Excluded;
            _onChanged = onChanged;
            _onDelete = onDelete;
        }

        public ICommand DeleteCommand
        {
            get { return new DelegateCommand(DeleteExecuted); }
        }

        public ICommand EnableCommand
        {
            get { return new DelegateCommand(EnableExecuted); }
        }

        public ICommand DisableCommand
        {
            get { return new DelegateCommand(DisableExecuted); }
        }

        public string Domain
        {
            get { return _domain; }
            set { SetProperty(ref _domain, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // The owner is notified on every assignment, including one that leaves the value
                // unchanged, because SetProperty's result is not checked; Domain changes raise no
                // owner callback.
                SetProperty(ref _isEnabled, value);
                if(_onChanged != null) _onChanged(this);
            }
        }

        public ExcludedDomain ToDomain()
        {
            return new ExcludedDomain {
                Domain = Domain,
                Excluded = IsEnabled
            };
        }

        private void DeleteExecuted()
        {
            if (_onDelete != null) _onDelete(this);
        }

        private void EnableExecuted()
        {
            IsEnabled = true;
        }

        private void DisableExecuted()
        {
            IsEnabled = false;
        }
    }
}
