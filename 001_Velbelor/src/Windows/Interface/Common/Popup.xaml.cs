/*
 * Builds a modal-style message window from a title, a body, an optional list of buttons and a
 * colour theme. The constructor prepares the buttons, loads the XAML, then colours the title and
 * styles and arranges the buttons. When no buttons are given, a single OK button that closes the
 * window is created. The theme colours the title and the last button, which acts as the primary
 * action.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velbelor.Windows.Interface.Common
{
    public partial class Popup : Window
    {
        /// <summary>
        /// Caller-supplied buttons keep their own click handlers; only the default OK button is
        /// wired to close the window.
        /// </summary>
        public List<Button> Buttons;
        public enum PopupTheme
        {
            /// <summary>
            /// Numbering starts at 1, so default(PopupTheme) matches no case below.
            /// </summary>
            Default = 1,
            Blue,
            Green,
            Orange
        }

        public string PopupTitle { get; set; }
        public string PopupBody { get; set; }
        public PopupTheme Theme { get; set; }

        public Popup(string title, string body, List<Button> buttons = null, PopupTheme theme = PopupTheme.Default)
        {
            PopupTitle = title;
            PopupBody = body;
            Buttons = buttons;
            Theme = theme;

            if (Buttons == null)
            {
                Buttons = new List<Button>
                {
                    new Button
                    {
                        Content = "OK",
                        Style = GetButtonStyle(PopupTheme.Default)
                    }
                };

                // Only this generated button closes the popup by itself.
                Buttons[0].Click += (sender, args) => Close();
            }

            // The named elements used below exist only after this call.
            InitializeComponent();

            if (String.IsNullOrWhiteSpace(PopupTitle))
            {
                TitleTextBlock.Visibility = Visibility.Collapsed;
            }

            TitleTextBlock.Text = PopupTitle;
            ContentTextBlock.Text = PopupBody;

            // A value outside the named members leaves the title colour as the XAML sets it.
            switch(Theme)
            {
                case PopupTheme.Default:
                TitleTextBlock.Foreground = Brushes.White;
                break;

                case PopupTheme.Blue:
                TitleTextBlock.Foreground = (Brush)new BrushConverter().ConvertFrom("#00AEFF");
                break;

                case PopupTheme.Green:
                TitleTextBlock.Foreground = (Brush)new BrushConverter().ConvertFrom("#00FF19");
                break;

                case PopupTheme.Orange:
                TitleTextBlock.Foreground = (Brush)new BrushConverter().ConvertFrom("#FF4E00");
                break;
            }

            

            // With two or more buttons they sit side by side, and the first is spaced from the
            // next and reset to the neutral style.
            if (Buttons.Count > 1)
            {
                Buttons[0].Margin = new Thickness(0, 0, 16, 0);
                Buttons[0].Style = GetButtonStyle(PopupTheme.Default);
                ButtonsPanel.Orientation = Orientation.Horizontal;
            }
            else
            {
                ButtonsPanel.Orientation = Orientation.Vertical;
            }

            // This runs after the branch above, so a single button always ends up with the theme
            // style. For example, Green with [Cancel, Buy] gives Cancel the neutral style and Buy
            // NotificationGreenButton. An empty list makes the index -1 and throws.
            Buttons[Buttons.Count - 1].Style = GetButtonStyle(Theme);

            foreach (var t in Buttons)
            {
                ButtonsPanel.Children.Add(t);
            }
        }

        /// <summary>
        /// Default and any unnamed value fall through to NotificationButton. FindResource throws if
        /// a key cannot be resolved.
        /// </summary>
        private Style GetButtonStyle(PopupTheme theme)
        {
            switch(theme)
            {
                case PopupTheme.Blue:
                    return (Style)FindResource("NotificationBlueButton");
                case PopupTheme.Green:
                    return (Style)FindResource("NotificationGreenButton");
                case PopupTheme.Orange:
                    return (Style)FindResource("NotificationOrangeButton");
                default:
                    return (Style)FindResource("NotificationButton");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
