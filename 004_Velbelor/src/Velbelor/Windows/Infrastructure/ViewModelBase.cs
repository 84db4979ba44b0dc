namespace Velbelor.Windows.Infrastructure
{
    using Foundation.Composition;
    using Prism.Mvvm;
    using Prism.Regions;

    /// <summary>
    /// Base of the view models: bindable, told of navigation to and from its view, and initialized
    /// by the container once its dependencies are injected (see InitializableContainerExtension).
    /// </summary>
    public abstract class ViewModelBase : BindableBase, INavigationAware, IInitializable
    {
        public virtual void Initialize()
        {
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        /// <summary>True, so a view already made for the target is shown again.</summary>
        public virtual bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
