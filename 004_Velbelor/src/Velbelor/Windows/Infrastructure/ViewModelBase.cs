namespace Velbelor.Windows.Infrastructure
{
    using Foundation.Composition;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Regions;
    using Unity;

    /// <summary>
    /// Base of the view models: bindable, told of navigation to and from its view, and initialized
    /// by the container once its dependencies are injected (see InitializableContainerExtension).
    /// </summary>
    public abstract class ViewModelBase : BindableBase, INavigationAware, IInitializable
    {
        /// <summary>Injected by the container; view models publish and subscribe their events through it.</summary>
        [Dependency]
        public IEventAggregator EventAggregator { get; set; }

        /// <summary>SetProperty naming the property by an expression (() => Property).</summary>
        protected bool SetProperty<T>(ref T storage, T value, System.Linq.Expressions.Expression<System.Func<T>> property)
            => SetProperty(ref storage, value, ((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);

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
