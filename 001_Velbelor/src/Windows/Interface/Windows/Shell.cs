/*
 * Main window, placed near the bottom-right of the screen when it loads. It shows, hides,
 * minimizes or toggles itself in response to Prism aggregator events, all delivered on the UI
 * thread. It subscribes to those events once loaded and unsubscribes the same handlers when
 * closed. Unity injects the view model and the event aggregator as properties after construction,
 * so the aggregator has to be set before Loaded fires. Pressing the left button anywhere on the
 * window drags it.
 */
namespace Velbelor.Windows.Interface.Windows
{
    #region : USINGS :

    using System;
    using Prism.Events;
    using System.Windows;

    using Unity;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Runtime.CompilerServices;
    using Velbelor.Windows.Interface.ViewModels;
    using Velbelor.Windows.Infrastructure.Events;
    using Velbelor.Windows.Interface.Events;

    #endregion

    /// <summary>
    ///     Interaction logic for Shell.xaml
    /// </summary>
    /// <seealso cref="System.Windows.Window" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public sealed partial class Shell :                                                                                                        Window
    {
        #region "  Fields  "

        /// <summary>
        /// Null until Unity injects it; the Loaded and Closed handlers dereference it without a
        /// check.
        /// </summary>
        private IEventAggregator eventAggregator;

        #endregion

        #region "  Constructors  "

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Shell()
        {
            // Must run first so the DialogHost element exists before a region name is attached to
            // it.
            InitializeComponent();
            // The region DialogService (022) shows every dialog in, under the name it navigates to.
            Prism.Regions.RegionManager.SetRegionName(DialogHost, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(938));
        }

        #endregion

        #region "  Properties  "

        /// <summary>
        /// Gets or sets the shell view model.
        /// </summary>
        [Unity.DependencyAttribute]
        internal MainWindowViewModel ViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get                                                                                     => (MainWindowViewModel)this.DataContext;

            [MethodImpl(MethodImplOptions.NoInlining)] set                                                                                     => DataContext = value;
        }

        /// <summary>
        /// Gets or sets the event aggregator.
        /// </summary>
        [Unity.DependencyAttribute]
        internal IEventAggregator EventAggregator
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get                                                                                     => eventAggregator;

            [MethodImpl(MethodImplOptions.NoInlining)] set                                                                                     => eventAggregator = value;
        }

        #endregion

        #region "  Methods  "

        #region "  Private Methods  "

        #region "  Events Methods  "

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            // WorkArea leaves out the taskbar. Example: a work area with Right 1920 and Bottom
            // 1040 and a 400 by 300 window gives Left 1920 - 440 = 1480 and Top 1040 - 320 = 720.
            var screenSize = SystemParameters.WorkArea;

            Left   = screenSize.Right  - (this.Width  + 40);

            Top    = screenSize.Bottom - (this.Height + 20);

            // Done here, not in the constructor, because the property-injected aggregator is only
            // set after construction.
            SubscribeEvents(); 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SubscribeEvents()
        {
            // ThreadOption.UIThread marshals publishes from any thread onto the dispatcher. Both
            // the shutting-down and the hide event route to HideWindow.
            EventAggregator.GetEvent<ShuttingDownEvent>().Subscribe(HideWindow, ThreadOption.UIThread);

            EventAggregator.GetEvent<MainWindowHideEvent>().Subscribe(HideWindow, ThreadOption.UIThread);

            EventAggregator.GetEvent<MainWindowMinimizeEvent>().Subscribe(MinimizeWindow, ThreadOption.UIThread);

            EventAggregator.GetEvent<OpenMainWindowEvent>().Subscribe(ShowWindow, ThreadOption.UIThread);

            // The close-menu event toggles visibility instead of only closing.
            EventAggregator.GetEvent<CloseMenuEvent>().Subscribe(ToggleWindowVisibility, ThreadOption.UIThread);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MinimizeWindow()
        {
            this.WindowState = WindowState.Minimized;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HideWindow()
        {
            Hide();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWindow()
        {
            Show();
            // Show alone does not restore a minimized window, so the state is reset to Normal.
            this.WindowState = WindowState.Normal;
            Activate();
            // Setting Topmost on and then off brings the window to the front without leaving it
            // pinned above other windows.
            Topmost = true;
            Topmost = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleWindowVisibility()
        {
            if (this.IsVisible)
            {
                HideWindow();
                return;
            }

            ShowWindow();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Shell_Closed(object sender, EventArgs e)
        {
            // Each Unsubscribe call passes the same method as its Subscribe call, so the handlers
            // registered in Loaded are removed.
            UnsubscribeEvents();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnsubscribeEvents()
        {
            EventAggregator.GetEvent<ShuttingDownEvent>().Unsubscribe(HideWindow);

            EventAggregator.GetEvent<MainWindowHideEvent>().Unsubscribe(HideWindow);

            EventAggregator.GetEvent<MainWindowMinimizeEvent>().Unsubscribe(MinimizeWindow);

            EventAggregator.GetEvent<OpenMainWindowEvent>().Unsubscribe(ShowWindow);

            EventAggregator.GetEvent<CloseMenuEvent>().Unsubscribe(ToggleWindowVisibility);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Shell_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press as handled so parent elements do not process it. DragMove needs the
            // left button held down, which this handler guarantees.
            e.Handled = true;
            DragMove();
        }

        #endregion

        #endregion

        #endregion
    }
}
