/*
 * Defines a button-style user control whose text, cost, hint, brush and command settings are
 * dependency properties, so XAML can bind, style or animate them. Each CLR property only forwards
 * to GetValue or SetValue on its registered key, so bindings that set the dependency property
 * directly never pass through these wrappers. The Command, CommandParameter and CommandTarget trio
 * fulfils ICommandSource. IsHintVisible is derived from Hint.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velbelor.Windows.Interface.Controls
{
	/// <summary>
	/// Interaction logic for ButtonWithHint.xaml
	/// </summary>
	public sealed partial class ButtonWithHint : UserControl, ICommandSource
	{
		/// <summary>
		/// Each property here is registered without metadata, so it defaults to null until it is
		/// set or bound.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register
		(	"Text", typeof(string), typeof(ButtonWithHint));
		
		public static readonly DependencyProperty CostProperty = DependencyProperty.Register
		(	"Cost", typeof(string), typeof(ButtonWithHint));

		public static readonly DependencyProperty HintProperty = DependencyProperty.Register
		(	"Hint", typeof(string), typeof(ButtonWithHint));

		public static readonly DependencyProperty ButtonColorProperty = DependencyProperty.Register
		(	"ButtonColor", typeof(SolidColorBrush), typeof(ButtonWithHint));

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register
		(	"Command", typeof(ICommand), typeof(ButtonWithHint));

		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register
		(	"CommandParameter", typeof(object), typeof(ButtonWithHint));

		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register
		(	"CommandTarget", typeof(IInputElement), typeof(ButtonWithHint));

		public ButtonWithHint()
		{
			// Loads the XAML part of the control and must run before any element named in it is
			// used.
			InitializeComponent();
		}

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		public string Cost
		{
			get => (string)GetValue(CostProperty);
			set => SetValue(CostProperty, value);
		}

		public string Hint
		{
			get => (string)GetValue(HintProperty);
			set => SetValue(HintProperty, value);
		}
	
		public SolidColorBrush ButtonColor
		{
			get => (SolidColorBrush) GetValue(ButtonColorProperty);
			set => SetValue(ButtonColorProperty, value);
		}

		/// <summary>
		/// Null, empty or whitespace-only hints give Collapsed, so a Hint of " " hides the hint.
		/// This is not a dependency property, and its value is recomputed on each read.
		/// </summary>
		public Visibility IsHintVisible => string.IsNullOrWhiteSpace(Hint) ? Visibility.Collapsed : Visibility.Visible;

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		public object CommandParameter
		{
			// No cast is needed here because the property is typed as object.
			get => GetValue(CommandParameterProperty);
			set => SetValue(CommandParameterProperty, value);
		}

		public IInputElement CommandTarget
		{
			get => (IInputElement)GetValue(CommandTargetProperty);
			set => SetValue(CommandTargetProperty, value);
		}
	}
}
