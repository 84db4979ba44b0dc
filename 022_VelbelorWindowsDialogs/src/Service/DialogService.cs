/*
 * Shows, hides and steps back through dialogs hosted in one navigation region. Show wraps the
 * view's type name, its parameters and the autohide flag in a DialogRequest and publishes it. The
 * constructor's subscription handles that request on the UI thread: it counts the request, may
 * start a timer, navigates the region and marks the dialog visible. The handler and the timers
 * share the counter, so a delayed dismissal only hides the dialog that started it.
 */
namespace Velbelor.Windows.Dialogs.Service
{
  using System;
  using System.Globalization;
  using System.Runtime.CompilerServices;
  using System.Threading.Tasks;
  using System.Windows.Controls;
  using Infrastructure.Navigation;
  using NLog;
  using Prism.Events;
  using Prism.Regions;
  using Views;
  using PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF;
  using OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP;

  internal sealed class DialogService : IDialogService
  {
    private static readonly TimeSpan AutohideDelay;

    private static readonly ILogger Logger;

    /// <summary>
    /// Sequence number of the most recently handled request; it is raised once per request and
    /// never reset.
    /// </summary>
    private int dialogCount;

    private readonly IDialogVisibility dialogVisibility;

    private readonly INavigationService navigationService;

    private readonly IEventAggregator eventAggregator;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DialogService(IDialogVisibility visibility, INavigationService navigation, IEventAggregator aggregator)
    {
      dialogVisibility = JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(visibility, AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(830));
      navigationService = JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(navigation, AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(866));
      eventAggregator = JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(aggregator, AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(904));

      // The handler runs on the UI thread, so the region navigation and the visibility change
      // happen there even when Show is called from another thread.
      EventAggregator
        .GetEvent<DialogRequestedEvent>()
        .Subscribe(OnDialogRequested, ThreadOption.UIThread);
    }

    private IDialogVisibility DialogVisibility
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return dialogVisibility;
      }
    }

    private INavigationService NavigationService
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return navigationService;
      }
    }

    private IEventAggregator EventAggregator
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return eventAggregator;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ShowError(string message)
    {
      // Error and success alerts pass the message under the same parameter key and always
      // autohide.
      NavigationParameters parameters = new NavigationParameters
      {
        { AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(794), message }
      };

      Show<ErrorAlert>(parameters, true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ShowSuccess(string message)
    {
      NavigationParameters parameters = new NavigationParameters
      {
        { AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(794), message }
      };

      Show<SuccessAlert>(parameters, true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Show<TView>(NavigationParameters parameters = null, bool autohide = false)
            where TView : UserControl
    {
      // The view's simple class name, not its full name, is used as the navigation target name.
      DialogRequest request = new DialogRequest(typeof(TView).Name, parameters, autohide);

      EventAggregator
        .GetEvent<DialogRequestedEvent>()
        .Publish(request);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DismissDialog()
    {
      DialogVisibility.IsDialogVisible = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PreviousDialog()
    {
      // If the region cannot be navigated, the failure is logged with the region name and nothing
      // else happens.
      if (!NavigationService.CanNavigateTo(AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(938)))
      {
        Logger
          .Error(CultureInfo.InvariantCulture, Properties.Resources.DialogService_RegionIsNotRegistered, AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(938));

        return;
      }

      NavigationService
        .GoBack(AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(938));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DismissIfCurrent(int dialogNumber)
    {
      // A later request has raised the counter, so an older timer must not close the newer dialog.
      // For example, an autohide alert gets number 1 and another dialog then arrives and gets 2.
      // When the first timer fires the count is 2, so nothing is dismissed.
      if (dialogCount == dialogNumber)
      {
        DismissDialog();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDialogRequested(DialogRequest request)
    {
      // The counter is raised before the timer is scheduled, so the timer captures this request's
      // own number.
      dialogCount++;

      if (request.Autohide)
      {
        DismissAfterDelay(dialogCount);
      }

      // The region is navigated to the requested view before the dialog is marked visible.
      NavigationService.Navigate(AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(938), request.Name, request.Parameters);

      DialogVisibility.IsDialogVisible = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DismissAfterDelay(int dialogNumber)
    {
      // The continuation fires after the delay whatever happened in the meantime; DismissIfCurrent
      // decides whether the dismissal still applies.
      Task
        .Delay(AutohideDelay)
        .ContinueWith(task => DismissIfCurrent(dialogNumber));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static DialogService()
    {
      // Autohidden dialogs close four seconds after being shown unless another dialog has been
      // requested since.
      AutohideDelay = TimeSpan.FromSeconds(4);
      Logger = LogManager.GetCurrentClassLogger();
    }
  }
}
