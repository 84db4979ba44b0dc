/*
 * Shows a vertical menu window made of caller-supplied buttons under an optional title, followed
 * by a built-in close button. The children are added in order: title, then the caller's buttons,
 * then close. Closing on a menu choice is left to the caller's own click handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velbelor.Windows.Interface.Common
{
    public partial class PopupMenu : Window
    {
        public List<Button> Buttons { get; set; }
        public string PopupTitle { get; set; }

        public PopupMenu(List<Button> buttons, string title = "")
        {
            Buttons = buttons;
            PopupTitle = title;

            InitializeComponent();

            // A blank or whitespace title adds no element, so the buttons start at the top.
            if(!String.IsNullOrWhiteSpace(PopupTitle))
            {
                TextBlock titleTextBlock = new TextBlock
                {
                    FontSize = 21,
                    Foreground = new SolidColorBrush(Brushes.White.Color) { Opacity = 0.9 },
                    FontWeight = FontWeights.SemiBold,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = PopupTitle,
                    TextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0,0,0,10)
                };

                MainStackPanel.Children.Add(titleTextBlock);
            }

            foreach (var t in Buttons)
            {
                // Any style the caller set on a button is replaced here.
                t.Style = (Style)FindResource("NotificationButton");
                MainStackPanel.Children.Add(t);
            }

            // This button is always added last and is the only one this class wires to close the
            // window.
            Button CloseButton = new Button
            {
                Style = (Style)FindResource("NotificationPurpleButton"),
                Content = "CLOSE"
            };

            CloseButton.Click += (sender, args) => this.Close();

            MainStackPanel.Children.Add(CloseButton);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
