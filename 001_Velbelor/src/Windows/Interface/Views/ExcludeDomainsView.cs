/*
 * Code-behind for the excluded-domains view. The constructor loads the XAML, and ViewModel is
 * filled by Unity property injection and kept only in DataContext, where the bindings read it.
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
    /// Interaction logic for ExcludeDomainsView.xaml
    /// </summary>
    /// <seealso cref="UserControl" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class ExcludeDomainsView : UserControl
    {
        #region : CONSTRUCTORS :
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExcludeDomainsView()
        {
            InitializeComponent();
        }
        #endregion

        #region : PROPERTIES :

        /// <summary>
        /// Gets or sets the exclude domains view model.
        /// </summary>
        [Unity.DependencyAttribute]
        internal ExcludeDomainsViewModel ViewModel
        {
            // No separate field: the getter returns null until Unity has set the view model, and
            // throws InvalidCastException if DataContext holds another type.
            [MethodImpl(MethodImplOptions.NoInlining)] get                    => (ExcludeDomainsViewModel)this.DataContext;

            [MethodImpl(MethodImplOptions.NoInlining)] set                    => DataContext = value;
        }

        #endregion
    }
}
