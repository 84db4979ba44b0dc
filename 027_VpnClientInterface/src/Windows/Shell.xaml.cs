/*
 * Main window code-behind. On Loaded, it docks the window near the bottom-right corner of the work
 * area and subscribes to five aggregator events that hide, minimize, show or toggle it, all
 * handled on the UI thread. On Closed, it removes those same subscriptions. Pressing the left
 * mouse button lets the user drag the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Prism.Events;
using Unity;
using Vpn.Client.Interface.Events;
using Vpn.Client.Interface.Events.MainWindow;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Windows
{
    public sealed partial class Shell
    {
        public Shell()
        {
            InitializeComponent();
        }

        [Dependency]
        internal ShellViewModel ViewModel { get { return (ShellViewModel)DataContext; } set { DataContext = value; } }

        [Dependency]
        internal IEventAggregator EventAggregator { get; set; }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var workingArea = SystemParameters.WorkArea;
            // For example, with a work area whose right edge is 1920 and a window width of 360,
            // Left = 1920 - 400 = 1520, which leaves a 40-unit gap on the right and a 20-unit gap
            // above the bottom edge.
            Left = workingArea.Right - (Width + 40);
            Top = workingArea.Bottom - (Height + 20);
            
            // This is done on Loaded rather than in the constructor because Unity sets the
            // EventAggregator property only after the constructor has returned.
            SubscribeToEventAggregator();
        }

        private void SubscribeToEventAggregator()
        {
            // Both the application-exit event and the hide event route to HideMainWindow.
            EventAggregator.GetEvent<ApplicationExitEvent>().Subscribe(HideMainWindow, ThreadOption.UIThread);
            EventAggregator.GetEvent<HideMainWindowEvent>().Subscribe(HideMainWindow, ThreadOption.UIThread);
            EventAggregator.GetEvent<MinimizeMainWindowEvent>().Subscribe(MinimizeMainWindow, ThreadOption.UIThread);
            EventAggregator.GetEvent<ShowAndActivateMainWindowEvent>().Subscribe(ShowAndActivateMainWindow, ThreadOption.UIThread);
            EventAggregator.GetEvent<SwitchMainWindowVisibilityEvent>().Subscribe(SwitchMainWindowVisibility, ThreadOption.UIThread);
        }

        private void MinimizeMainWindow()
        {
            WindowState = WindowState.Minimized;
        }

        private void HideMainWindow()
        {
            Hide();
        }

        private void ShowAndActivateMainWindow()
        {
            Show();
            // Restores a minimized window before activating it.
            WindowState = WindowState.Normal;
            Activate();
            // Setting Topmost and then clearing it pulls the window above other windows without
            // leaving it pinned on top.
            Topmost = true;
            Topmost = false;
        }

        private void SwitchMainWindowVisibility()
        {
            if (IsVisible)
            {
                HideMainWindow();
            }
            else
            {
                ShowAndActivateMainWindow();
            }
        }

        private void OnClosed(object sender, EventArgs e)
        {
            // Detaches the handlers attached on Loaded; Unsubscribe needs the same methods that
            // were subscribed.
            UnsubscribeFromEventAggregator();
        }

        private void UnsubscribeFromEventAggregator()
        {
            EventAggregator.GetEvent<ApplicationExitEvent>().Unsubscribe(HideMainWindow);
            EventAggregator.GetEvent<HideMainWindowEvent>().Unsubscribe(HideMainWindow);
            EventAggregator.GetEvent<MinimizeMainWindowEvent>().Unsubscribe(MinimizeMainWindow);
            EventAggregator.GetEvent<ShowAndActivateMainWindowEvent>().Unsubscribe(ShowAndActivateMainWindow);
            EventAggregator.GetEvent<SwitchMainWindowVisibilityEvent>().Unsubscribe(SwitchMainWindowVisibility);
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press as handled so it goes no further, then starts a drag that moves the
            // window while the button is held.
            e.Handled = true;
            DragMove();
        }
    }
}
