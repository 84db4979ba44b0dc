/*
 * Code-behind that initialises the XAML and keeps the Unity-injected view model in DataContext,
 * where the markup's bindings read it.
 */
using System.Windows.Controls;
using Unity;
using Velbelor.Windows.Interface.ViewModels;

namespace Velbelor.Windows.Interface.Views
{
	/// <summary>
	/// Interaction logic for SelectVirtualLocationView.xaml
	/// </summary>
	public sealed partial class SelectVirtualLocationView
	{
        /// <summary>
        /// The view model lives only in DataContext; this property adds a typed view of it, casting
        /// on every read.
        /// </summary>
        [Dependency] internal SelectVirtualLocationViewModel ViewModel
        {
            get => (SelectVirtualLocationViewModel)DataContext;
            set => DataContext = value;
        }

        public SelectVirtualLocationView()
        {
            InitializeComponent();
        }
    }
}
