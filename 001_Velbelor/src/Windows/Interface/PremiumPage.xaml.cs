/*
 * Shows the premium packages from the parsed configuration as buttons, and each button's click
 * opens a PayPal link built from the device id and that package's id. When the window loads, it
 * first tries to turn on a blurred background through user32 and carries on if that fails. The
 * device id is read only when a button is clicked, so callers may set it any time before then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Logic.Configuration;
using Velbelor.Windows.Logic.PayPal;

namespace Velbelor.Windows.Interface
{
    /// <summary>
    /// Interaction logic for PremiumPage.xaml
    /// </summary>
    public partial class PremiumPage : Window
    {
        /// <summary>
        /// Shared configuration instance, parsed each time the window loads.
        /// </summary>
        private readonly ConfigurationManager _configurationManager;
        private readonly PayPalService _payPalService;

        private string _deviceId;
        public string DeviceId
        {
            get => _deviceId;
            set => _deviceId = value;
        }
        public PremiumPage()
        {
            _configurationManager = ConfigurationManager.GetInstance();
            _payPalService = new PayPalService();

            InitializeComponent();
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref MainWindow.WindowCompositionAttributeData data);
        
        /// <summary>
        /// Copies the accent policy into unmanaged memory and hands user32 a pointer to it. It
        /// needs a window handle, so it is called from the Loaded handler.
        /// </summary>
        internal void EnableBlur()
        {
            var interhelper = new System.Windows.Interop.WindowInteropHelper(this);
            
            var accent = new MainWindow.AccentPolicy();
            accent.AccentState = MainWindow.AccentState.ACCENT_ENABLE_BLURBEHIND;
            var accentStructSize = System.Runtime.InteropServices.Marshal.SizeOf(accent);
            var accentPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(accentStructSize);
            System.Runtime.InteropServices.Marshal.StructureToPtr(accent, accentPtr, false);
            var data = new MainWindow.WindowCompositionAttributeData();
            data.Attribute = MainWindow.WindowCompositionAttribute.WCA_ACCENT_POLICY;
            data.SizeOfData = accentStructSize;
            data.Data = accentPtr;
            SetWindowCompositionAttribute(interhelper.Handle, ref data);
            // Freed only after the call returns, since data.Data points into this buffer.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(accentPtr);
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void PageHeaderPanel_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void PremiumPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Any blur failure is ignored so the package list still appears.
            try { EnableBlur(); } catch { }

            var configuration = _configurationManager.ParseConfiguration();
            // A null configuration leaves the plan container empty.
            if (configuration != null)
            {
                foreach (var package in configuration.Packages)
                {
                    var button = new Button();
                    button.Content = string.Format("{0} - {1}", package.Name, package.Price);
                    button.ToolTip = package.Description;
                    button.Tag = package.PackageId;
                    button.Style = (Style)base.FindResource("RoundPremiumBtn");
                    // Each iteration captures its own package, and DeviceId is read at click time,
                    // not when the button is built.
                    button.Click += (s, a) => Helpers.OpenUrl(_payPalService.GetPaypalUrl(DeviceId, package.PackageId).OriginalString);

                    PremiumPlansContainer.Children.Add(button);
                }
            }
        }
    }
}
