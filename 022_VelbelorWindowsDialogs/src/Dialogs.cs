/*
 * Declares the dialogs module and the view models behind its dialogs. Each view model reads its
 * settings from navigation parameters in OnNavigatedTo. The dialog view model builds its dismiss
 * command on first access, and on execution asks the injected dialog service to dismiss or to go
 * back.
 */
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Infrastructure;
using PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF;
using Prism.Commands;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using System.Windows.Input;

#nullable enable
namespace Velbelor.Windows.Dialogs
{
	public sealed partial class DialogsModule : IModule
	{
		public void OnInitialized(IContainerProvider containerProvider)
		{
		}
	}
}
namespace Velbelor.Windows.Dialogs.ViewModels
{
	public sealed class AlertViewModel : ViewModelBase
	{
		private string? message;

		public string? Message
		{
			get
			{
				return message;
			}
			set
			{
				SetProperty(ref message, value, "Message");
			}
		}

		public override void OnNavigatedTo(NavigationContext navigationContext)
		{
			JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<NavigationContext>(navigationContext, "AddToCallParent");
			base.OnNavigatedTo(navigationContext);
			Message = (string)navigationContext.Parameters["Message"];
		}
	}
	public class DialogViewModel : ViewModelBase
	{
		private bool isPermanent;

		private ICommand? dismissDialogCommand;

		private IDialogService? dialogService;

		/// <summary>
		/// Filled in by the Unity container through property injection; OnDismissDialog assumes it
		/// is set.
		/// </summary>
		[Unity.Dependency]
		internal IDialogService? DialogService
		{
			get
			{
				return dialogService;
			}
			set
			{
				dialogService = value;
			}
		}

		public ICommand? DismissDialogCommand => dismissDialogCommand ?? (dismissDialogCommand = new DelegateCommand(OnDismissDialog));

		public override void OnNavigatedTo(NavigationContext navigationContext)
		{
			JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<NavigationContext>(navigationContext, "AddToCallParent");
			base.OnNavigatedTo(navigationContext);
			// A missing or non-bool "permanent" value counts as true, so dismissing closes the
			// dialog instead of stepping back.
			isPermanent = navigationContext.Parameters["permanent"] as bool? ?? true;
		}

		private void OnDismissDialog()
		{
			if (isPermanent)
			{
				DialogService!.DismissDialog();
				return;
			}
			DialogService!.PreviousDialog();
		}
	}
}
