namespace Velbelor.Windows.Interface.Windows
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using Unity;
    using Velbelor.Windows.Interface.ViewModels;

    /// <summary>
    /// Interaction logic for FreeTrialWindow.xaml
    /// </summary>
    public sealed partial class FreeTrialWindow
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTrialWindow" /> class.
        /// </summary>
        public FreeTrialWindow()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Dependency]
        internal FreeTrialViewModel ViewModel
        {
            // DataContext is the only storage; the as-cast yields null when the context holds some
            // other type.
            get => this.DataContext as FreeTrialViewModel;
            set => this.DataContext = value;
        }

        #endregion

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which is guaranteed because it runs from
            // the left-button-down handler.
            this.DragMove();
        }

        private void FreeTrialWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is injected through the property after construction, so wiring
            // happens on Loaded rather than in the constructor.
            this.ViewModel.ClickCloseButton += this.ViewModel_ClickCloseButton;
            // Reads the current product list once; later changes arrive through
            // AvailableProductsChanged, subscribed in Initialize.
            this.ViewModel.LoadProducts();
        }

        private void ViewModel_ClickCloseButton(object sender, EventArgs e) => this.Close();
    }
}
