/*
 * A WPF user control that displays a message with an icon and a brush. Each value is a dependency
 * property, so it can be bound or styled, or copied in from a MessageControlParams object after
 * the XAML content is built. IconPosition is not stored but derived from IconOffset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Foundation.Common;

namespace Velbelor.Windows.Interface.Views.CustomControls.Link
{
    /// <summary>
    /// Interaction logic for MessageControl.xaml
    /// </summary>
    public partial class MessageControl : UserControl
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(MessageControl));
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(MessageControl));
        /// <summary>
        /// Registered without metadata, so the offset and the size below default to zero.
        /// </summary>
        public static readonly DependencyProperty IconOffsetProperty = DependencyProperty.Register("IconOffset", typeof(Point), typeof(MessageControl));
        public static readonly DependencyProperty IconSizeProperty = DependencyProperty.Register("IconSize", typeof(Size), typeof(MessageControl));  
        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(Brush), typeof(MessageControl));
        

        public MessageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent before any property is assigned. Values are
        /// read from whatever VerifyArgumentNotNull returns.
        /// </summary>
        public MessageControl(MessageControlParams arguments) : this()
        {
            var argumentNotNull = arguments.VerifyArgumentNotNull();
            Message = argumentNotNull.Message;
            Icon = argumentNotNull.Icon;
            IconSize = argumentNotNull.IconSize;
            IconOffset = argumentNotNull.IconOffset;
            Brush = argumentNotNull.Brush;
        }
        
        public string Message
        {
            get { return (string)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }
        public string Icon
        {
            get { return (string)this.GetValue(IconProperty); }
            set { this.SetValue(IconProperty, value); }
        }
        public Size IconSize
        {
            get { return (Size)this.GetValue(IconSizeProperty); }
            set { this.SetValue(IconSizeProperty, value); }
        }

        public Point IconOffset
        {
            get { return (Point)this.GetValue(IconOffsetProperty); }
            set { this.SetValue(IconOffsetProperty, value); }
        }

        /// <summary>
        /// Recomputed on every read by shifting IconOffset 90 units right. For example, an offset
        /// of (10, 5) gives (100, 5), and the default offset gives (90, 0).
        /// </summary>
        public Point IconPosition => new Point(90d + IconOffset.X, IconOffset.Y);

        public Brush Brush
        {
            get { return (Brush)this.GetValue(BrushProperty); }
            set { this.SetValue(BrushProperty, value); }
        }
    }
}
