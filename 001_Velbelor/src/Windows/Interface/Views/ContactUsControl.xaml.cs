using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velbelor.Windows.Interface.Common;

namespace Velbelor.Windows.Interface.Views
{
	public class ContactUsControl : UserControl, System.Windows.Markup.IComponentConnector
	{
		private Window parentWindow;

		public DependencyProperty NotesProperty;

		private static DependencyProperty registeredNotesProperty;

		public static readonly ICommand ConnectionProblemCommand;

		public static readonly ICommand SpeedProblemCommand;

		public static readonly ICommand SomethingElseProblemCommand;

		internal DockPanel TitleBar;

		internal Button ConnectionProblemButton;

		internal Button SpeedButton;

		internal Button SomethingElseButton;

		private bool _contentLoaded;

		public string Notes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetValue(NotesProperty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(NotesProperty, value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContactUsControl()
		{
			NotesProperty = registeredNotesProperty ?? (registeredNotesProperty = DependencyProperty.Register(WrappingFunctions.GetString(486), typeof(string), typeof(ContactUsControl)));
			InitializeComponent();
			base.DataContext = this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnConnectionProblem(object sender, ExecutedRoutedEventArgs e)
		{
			Helpers.ContactSupport(WrappingFunctions.GetString(1952));
			Helpers.SendAnalyticsEvent(WrappingFunctions.GetString(1976));
			MainWindow.ShowSettingsControlCommand.Execute(e.Parameter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnSpeedProblem(object sender, ExecutedRoutedEventArgs e)
		{
			Helpers.ContactSupport(WrappingFunctions.GetString(2054));
			Helpers.SendAnalyticsEvent(WrappingFunctions.GetString(2068));
			MainWindow.ShowSettingsControlCommand.Execute(e.Parameter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnSomethingElseProblem(object sender, ExecutedRoutedEventArgs e)
		{
			Helpers.ContactSupport(WrappingFunctions.GetString(2136));
			Helpers.SendAnalyticsEvent(WrappingFunctions.GetString(2148));
			MainWindow.ShowSettingsControlCommand.Execute(e.Parameter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
			parentWindow?.DragMove();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			parentWindow = Window.GetWindow(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				System.Uri resourceLocator = new System.Uri(WrappingFunctions.GetString(2218), UriKind.Relative);
				System.Windows.Application.LoadComponent(this, resourceLocator);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		internal Delegate _CreateDelegate(Type delegateType, string handler)
		{
			return Delegate.CreateDelegate(delegateType, this, handler);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
				case 1:
					((ContactUsControl)target).Loaded += OnLoaded;
					((ContactUsControl)target).MouseLeftButtonDown += OnMouseLeftButtonDown;
					break;
				case 2:
					((CommandBinding)target).Executed += OnConnectionProblem;
					break;
				case 3:
					((CommandBinding)target).Executed += OnSpeedProblem;
					break;
				case 4:
					((CommandBinding)target).Executed += OnSomethingElseProblem;
					break;
				case 5:
					TitleBar = (DockPanel)target;
					TitleBar.MouseLeftButtonDown += OnMouseLeftButtonDown;
					break;
				case 6:
					ConnectionProblemButton = (Button)target;
					break;
				case 7:
					SpeedButton = (Button)target;
					break;
				case 8:
					SomethingElseButton = (Button)target;
					break;
				default:
					_contentLoaded = true;
					break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ContactUsControl()
		{
			ConnectionProblemCommand = new RoutedCommand();
			SpeedProblemCommand = new RoutedCommand();
			SomethingElseProblemCommand = new RoutedCommand();
		}
	}
}
