// Stand-in for Prism (Prism.Regions), written for this project: the region and navigation types
// that need no WPF. Prism.Wpf holds the RegionManager that shows views in regions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Regions
{
	/// <summary>Values handed to the views and view models a navigation reaches; a key may stand more than once (the lookup gives the first), a missing key reads as null.</summary>
	public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
	{
		readonly List<KeyValuePair<string, object>> mValues = new List<KeyValuePair<string, object>>();

		public object this[string key] => TryGetValue(key, out object value) ? value : null;

		public void Add(string key, object value) => mValues.Add(new KeyValuePair<string, object>(key, value));

		public bool ContainsKey(string key) => mValues.Exists(pair => pair.Key == key);

		/// <summary>False when the key is missing or its (first) value is not a <typeparamref name="T"/>.</summary>
		public bool TryGetValue<T>(string key, out T value)
		{
			var stored = mValues.Find(pair => pair.Key == key).Value;
			var found = stored is T;
			value = found ? (T)stored : default;
			return found;
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => mValues.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class NavigationContext
	{
		public NavigationContext(NavigationParameters parameters)
		{
			Parameters = parameters ?? new NavigationParameters();
		}

		public NavigationParameters Parameters { get; }
	}

	public class NavigationResult
	{
		public NavigationResult(bool? result)
		{
			Result = result;
		}

		public NavigationResult(Exception error) : this(false)
		{
			Error = error;
		}

		/// <summary>True when the target view was shown; false on failure, with the reason in Error.</summary>
		public bool? Result { get; }

		public Exception Error { get; }
	}

	/// <summary>Implemented by a view or its view model to take part in region navigation.</summary>
	public interface INavigationAware
	{
		void OnNavigatedTo(NavigationContext navigationContext);

		/// <summary>True lets an existing instance of the target view be shown again instead of a new one.</summary>
		bool IsNavigationTarget(NavigationContext navigationContext);

		void OnNavigatedFrom(NavigationContext navigationContext);
	}

	public interface IRegionNavigationJournal
	{
		/// <summary>Shows the view shown before the current one again; does nothing when there is none.</summary>
		void GoBack();
	}

	public interface IRegionNavigationService
	{
		IRegionNavigationJournal Journal { get; }
	}

	public interface IRegion
	{
		IRegionNavigationService NavigationService { get; }
	}

	public interface IRegionCollection
	{
		IRegion this[string regionName] { get; }

		bool ContainsRegionWithName(string regionName);
	}

	public interface IRegionManager
	{
		IRegionCollection Regions { get; }

		/// <summary>Shows the view registered for navigation as <paramref name="target"/> in the region; the callback gets the outcome.</summary>
		void RequestNavigate(string regionName, string target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
	}
}
