/*
 * Code-behind for the about view. The constructor loads the XAML markup, and Unity fills ViewModel
 * through its Dependency attribute, which stores the view model as the DataContext that the XAML
 * bindings read.
 */
namespace Velbelor.Windows.Interface.Views
{
    #region : USINGS :

    using System.Windows.Controls;
    using System.Runtime.CompilerServices;
    using Unity;
    using Velbelor.Windows.Interface.ViewModels;

    #endregion

    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public sealed partial class AboutView : UserControl
    {
        #region "  Constructors  "
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AboutView()
        {
            InitializeComponent();
        }
        #endregion

        #region "  Properties  "
        /// <summary>
        /// Gets or sets the about view model.
        /// </summary>
        [Unity.DependencyAttribute]
        internal AboutViewModel ViewModel
        {
            // Cast fails with InvalidCastException if DataContext holds some other type, and gives
            // null when none is set.
            [MethodImpl(MethodImplOptions.NoInlining)] get                    => (AboutViewModel)this.DataContext;

            [MethodImpl(MethodImplOptions.NoInlining)] set                    => DataContext = value;
        }

        #endregion
    }
}
