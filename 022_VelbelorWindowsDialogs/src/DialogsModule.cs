using Prism.Ioc;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Dialogs.Views;

namespace Velbelor.Windows.Dialogs
{
	public sealed partial class DialogsModule
	{
		/// <summary>
		/// One dialog service for the client; the dialogs it shows are navigation targets under their
		/// type names, which is how DialogService asks for them.
		/// </summary>
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			containerRegistry.RegisterSingleton<IDialogService, DialogService>();
			containerRegistry.RegisterForNavigation<ErrorAlert>();
			containerRegistry.RegisterForNavigation<SuccessAlert>();
			containerRegistry.RegisterForNavigation<ErrorDialog>();
			containerRegistry.RegisterForNavigation<SuccessDialog>();
			containerRegistry.RegisterForNavigation<WarningDialog>();
			containerRegistry.RegisterForNavigation<SignedOutDialog>();
		}
	}
}
