using System;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using Velbelor.Windows.Interface.Tracking;
using Forms = System.Windows.Forms;

namespace Velbelor.Windows.Interface.Controls
{
	/// <summary>
	/// The tray icon the shell hosts for NotifyIconViewModel: a WinForms NotifyIcon whose icon,
	/// visibility, click and menu (menu, exit) are bound like a WPF element's.
	/// </summary>
	public sealed class TrayIcon : FrameworkElement
	{
		public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register( nameof( IconSource ), typeof( string ), typeof( TrayIcon ), new PropertyMetadata( null, OnIconSourceChanged ) );
		public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register( nameof( ClickCommand ), typeof( ICommand ), typeof( TrayIcon ) );
		public static readonly DependencyProperty MenuCommandProperty = DependencyProperty.Register( nameof( MenuCommand ), typeof( ICommand ), typeof( TrayIcon ) );
		public static readonly DependencyProperty ExitCommandProperty = DependencyProperty.Register( nameof( ExitCommand ), typeof( ICommand ), typeof( TrayIcon ) );

		readonly Forms.NotifyIcon mIcon = new Forms.NotifyIcon { Visible = true };

		public TrayIcon()
		{
			mIcon.Click += ( s, e ) => Execute( ClickCommand );
			mIcon.ContextMenu = new Forms.ContextMenu( new[]
			{
				new Forms.MenuItem( "Menu", ( s, e ) => Execute( MenuCommand, "Menu" ) ),
				new Forms.MenuItem( "Exit", ( s, e ) => Execute( ExitCommand, "Exit" ) )
			} );
			Dispatcher.ShutdownStarted += ( s, e ) => mIcon.Dispose();
		}

		public string IconSource { get => (string)GetValue( IconSourceProperty ); set => SetValue( IconSourceProperty, value ); }
		public ICommand ClickCommand { get => (ICommand)GetValue( ClickCommandProperty ); set => SetValue( ClickCommandProperty, value ); }
		public ICommand MenuCommand { get => (ICommand)GetValue( MenuCommandProperty ); set => SetValue( MenuCommandProperty, value ); }
		public ICommand ExitCommand { get => (ICommand)GetValue( ExitCommandProperty ); set => SetValue( ExitCommandProperty, value ); }

		protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
			base.OnPropertyChanged( e );
			if( e.Property == VisibilityProperty ) mIcon.Visible = Visibility == Visibility.Visible;
		}

		static void OnIconSourceChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var info = e.NewValue is string source ? Application.GetResourceStream( new Uri( source ) ) : null;
			if( info != null ) ((TrayIcon)d).mIcon.Icon = new Icon( info.Stream );
		}

		void Execute( ICommand command, string action = null )
		{
			// The menu commands take the click's description (the menu view is navigated to with its
			// action); the icon click takes none.
			var description = action == null ? null : new UIEventDescription { Action = action, Placement = "Tray" };
			if( command?.CanExecute( description ) == true ) command.Execute( description );
		}
	}
}
