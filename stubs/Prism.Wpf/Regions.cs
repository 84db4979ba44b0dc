// Stand-in for Prism.Wpf (Prism.Regions), written for this project: regions on ContentControls,
// named in XAML by RegionManager.RegionName, navigated to views registered for navigation by name,
// with a journal to go back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Prism.Ioc;
using Prism.Regions;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]

namespace Prism.Regions
{
	public class RegionManager : IRegionManager, IRegionCollection
	{
		public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
			"RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionPropertyChanged));

		// Inherited, so setting it on the shell reaches every element below, including views shown later.
		public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
			"RegionManager", typeof(IRegionManager), typeof(RegionManager),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnRegionPropertyChanged));

		readonly Dictionary<string, Region> mRegions = new Dictionary<string, Region>();
		readonly IContainerProvider mContainer;

		public RegionManager(IContainerProvider container)
		{
			mContainer = container;
		}

		public static string GetRegionName(DependencyObject element) => (string)element.GetValue(RegionNameProperty);

		public static void SetRegionName(DependencyObject element, string value) => element.SetValue(RegionNameProperty, value);

		public static IRegionManager GetRegionManager(DependencyObject element) => (IRegionManager)element.GetValue(RegionManagerProperty);

		public static void SetRegionManager(DependencyObject element, IRegionManager value) => element.SetValue(RegionManagerProperty, value);

		public IRegionCollection Regions => this;

		IRegion IRegionCollection.this[string regionName] => mRegions[regionName];

		public bool ContainsRegionWithName(string regionName) => mRegions.ContainsKey(regionName);

		public void RequestNavigate(string regionName, string target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
		{
			if (mRegions.TryGetValue(regionName, out var region)) region.Navigate(target, navigationParameters, navigationCallback, true);
			else navigationCallback?.Invoke(new NavigationResult(new KeyNotFoundException($"There is no region named '{regionName}'.")));
		}

		// Runs when an element gets a region name and when the manager reaches it by inheritance:
		// the region exists once both are known.
		static void OnRegionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (GetRegionName(d) is string name && GetRegionManager(d) is RegionManager manager)
			{
				var host = d as ContentControl ?? throw new NotSupportedException($"Region '{name}' must be a ContentControl.");
				manager.mRegions[name] = new Region(host, manager.mContainer);
			}
		}

		sealed class Region : IRegion, IRegionNavigationService, IRegionNavigationJournal
		{
			readonly ContentControl mHost;
			readonly IContainerProvider mContainer;
			readonly List<KeyValuePair<string, object>> mViews = new List<KeyValuePair<string, object>>();
			readonly Stack<KeyValuePair<string, NavigationParameters>> mBack = new Stack<KeyValuePair<string, NavigationParameters>>();
			KeyValuePair<string, NavigationParameters>? mCurrent;

			public Region(ContentControl host, IContainerProvider container)
			{
				mHost = host;
				mContainer = container;
			}

			public IRegionNavigationService NavigationService => this;

			public IRegionNavigationJournal Journal => this;

			public void GoBack()
			{
				if (mBack.Count == 0) return;
				var entry = mBack.Pop();
				Navigate(entry.Key, entry.Value, null, false);
			}

			/// <summary>
			/// Reuses a view made before for the same target when it (or its view model) agrees through
			/// IsNavigationTarget, else builds one through the container. The view leaving gets
			/// OnNavigatedFrom and the view shown OnNavigatedTo; a failure reaches the callback.
			/// </summary>
			public void Navigate(string target, NavigationParameters parameters, Action<NavigationResult> callback, bool addToJournal)
			{
				var context = new NavigationContext(parameters);
				NavigationResult result;
				try
				{
					var view = mViews.Where(v => v.Key == target).Select(v => v.Value)
					                 .FirstOrDefault(v => Aware(v).All(a => a.IsNavigationTarget(context)));
					if (view == null)
					{
						view = mContainer.Resolve(typeof(object), target);
						// Unity builds a bare object for a name nobody registered.
						if (view.GetType() == typeof(object)) throw new InvalidOperationException($"No view is registered for navigation as '{target}'.");
						mViews.Add(new KeyValuePair<string, object>(target, view));
					}
					if (mHost.Content != null)
						foreach (var aware in Aware(mHost.Content)) aware.OnNavigatedFrom(context);
					if (addToJournal && mCurrent.HasValue) mBack.Push(mCurrent.Value);
					mCurrent = new KeyValuePair<string, NavigationParameters>(target, context.Parameters);
					mHost.Content = view;
					foreach (var aware in Aware(view)) aware.OnNavigatedTo(context);
					result = new NavigationResult(true);
				}
				catch (Exception error)
				{
					result = new NavigationResult(error);
				}
				callback?.Invoke(result);
			}

			static IEnumerable<INavigationAware> Aware(object view)
			{
				if (view is INavigationAware aware) yield return aware;
				if ((view as FrameworkElement)?.DataContext is INavigationAware viewModel && viewModel != view) yield return viewModel;
			}
		}
	}
}

namespace Prism.Ioc
{
	public static class NavigationRegistrationExtensions
	{
		/// <summary>Makes <typeparamref name="TView"/> a navigation target under <paramref name="name"/>, by default its type name.</summary>
		public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
			=> containerRegistry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);
	}
}
