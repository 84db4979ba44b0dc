/*
 * Code-behind for the contact view. The constructor loads the XAML markup, and Unity injects the
 * view model into ViewModel, which keeps it in DataContext for the bindings.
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
    /// Interaction logic for ContactUsView.xaml
    /// </summary>
    /// <seealso cref="ContactUsView" />
    public sealed partial class ContactUsView : UserControl
    {
        #region "  Constructors  "
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContactUsView()
        {
            InitializeComponent();
        }
        #endregion

        #region "  Properties  "
        /// <summary>
        /// Gets or sets the contact us view model.
        /// </summary>
        [Unity.DependencyAttribute]
        internal ContactUsViewModel ViewModel
        {
            // Reads straight from DataContext, so it returns null before injection and throws
            // InvalidCastException if another type is set.
            [MethodImpl(MethodImplOptions.NoInlining)] get                    => (ContactUsViewModel)this.DataContext;

            [MethodImpl(MethodImplOptions.NoInlining)] set                    => DataContext = value;
        }

        #endregion
    }
}
