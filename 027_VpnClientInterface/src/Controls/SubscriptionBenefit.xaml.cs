/*
 * Code-behind for a user control that carries a Title string and an Image source as dependency
 * properties, both defaulting to null, so markup can set or bind them. The constructor only loads
 * the component's XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velbelor.Windows.Interface.Controls
{
	public partial class SubscriptionBenefit : UserControl
	{
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof (string), typeof (SubscriptionBenefit), new PropertyMetadata(null));
		public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof (ImageSource), typeof (SubscriptionBenefit), new PropertyMetadata(null));

		public SubscriptionBenefit()
		{
			InitializeComponent();
		}

		public string Title
		{
			get { return (string) GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public ImageSource Image
		{
			get { return (ImageSource)GetValue(ImageProperty); }
			set { SetValue(ImageProperty, value); }
		}
	}
}
