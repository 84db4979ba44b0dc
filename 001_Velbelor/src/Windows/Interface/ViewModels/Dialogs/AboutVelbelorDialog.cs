/*
 * View model behind the about dialog. Two commands each record a screen view, open a web page and
 * log the click. Version formats the product version for display. Navigation carries a Notes value
 * in and back out. ProductInstance and SupportService are filled by Unity property injection, so
 * Version is only usable after injection.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Velbelor.Windows.Interface.Tracking;
using Foundation.Vpn.Sdk;
using Prism.Commands;
using Prism.Regions;
using Unity;
using Velbelor.Windows.Services.Support;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
	/// <inheritdoc />
	internal sealed class AboutVelbelorDialog : VelbelorViewModelBase
	{
		/// <inheritdoc />
		public ICommand ShowTermsOfServiceCommand => new DelegateCommand<UIEventDescription>(e =>
		{
			// A new command is built on each property read; the screen view is recorded before the
			// page opens and the click is tracked last.
			AnalyticsService.ScreenView(Tracking.ScreenView.AboutVelbelor.TermsOfUse);
			BrowserService.OpenUrl(new Uri(@"https://www.velbelor.com/desktop/" + "terms"));
			TrackUIClickEvent(e);
		});

		/// <inheritdoc />
		public ICommand ShowPrivacyPolicyCommand => new DelegateCommand<UIEventDescription>(e =>
		{
			AnalyticsService.ScreenView(Tracking.ScreenView.AboutVelbelor.PrivacyPolicy);
			BrowserService.OpenUrl(new Uri(@"https://www.velbelor.com/desktop/" + "privacy"));
			TrackUIClickEvent(e);
		});

		/// <inheritdoc />
		public string Version
		{
			get
			{
				if (ProductInstance.Version.Build != 99)
					return ProductInstance.Version.ToString();

				return string.Format(
					CultureInfo.InvariantCulture,
					"{0}.{1}",
					ProductInstance.Version,
					ProductInstance.Release);
			}
		}

		[Dependency]
		internal IProductInstance ProductInstance { get; set; }

		[Dependency]
		internal ISupportService SupportService { get; set; }

		/// <inheritdoc />
		public override void OnNavigatedTo(NavigationContext navigationContext)
		{
			Contract.NotNull(navigationContext, nameof(navigationContext));
			base.OnNavigatedTo(navigationContext);

			// The cast throws if the Notes parameter holds a non-string value.
			Notes = (string)navigationContext.Parameters["Notes"];
			TrackUIViewEvent(nameof(AboutVelbelorDialog), Notes);
		}

		/// <inheritdoc />
		public override void OnNavigatedFrom(NavigationContext navigationContext)
		{
			Contract.NotNull(navigationContext, nameof(navigationContext));
			base.OnNavigatedFrom(navigationContext);

			// Hands Notes forward in the same parameters so the next view can read it.
			navigationContext.Parameters.Add("Notes", Notes);
		}
	}
}
