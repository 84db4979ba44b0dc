using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Foundation.Common;
using NLog;

namespace Foundation.Vpn.ServiceDiscovery
{
	/// <summary>
	/// Interface of the discovery mediactor for sections, which allows subscribing
	/// for specific section updates.
	/// </summary>
	public interface ISectionDiscoveryMediator
	{
		/// <summary>
		/// Subsribes a handler for a specific section, which will be called when
		/// a new version of the section is available.
		/// </summary>
		/// <param name="key">The key of the section to subscribe to.</param>
		/// <param name="handler">The handler to be called when a new section version is available.</param>
		/// <returns>A disposable token that can be used to unsubscribe.</returns>
		IDisposable Subscribe(string key, Action<Section> handler);
	}

	/// <summary>
	/// Interface for internal use only of the mediator, to update new section information
	/// to be used by the mediator.
	/// </summary>
	internal interface ISectionDiscoveryMediatorInternal
	{
		/// <summary>
		/// Triggers an update of the section information, which in turn will inform
		/// all subscribers of the new section information.
		/// </summary>
		/// <param name="sections">The new section information.</param>
		void TriggerSectionsUpdate(ICollection<Section> sections);
	}

	/// <summary>
	/// Implementation of a section discovery mediator, which allows subscribing
	/// to specific section updates.
	/// </summary>
	internal sealed class SectionDiscoveryMediator : ISectionDiscoveryMediator, ISectionDiscoveryMediatorInternal
	{
		private static readonly ILogger _Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Each key maps to an immutable list that is replaced as a whole, never mutated, so
		/// readers can enumerate a snapshot without locking.
		/// </summary>
		private readonly ConcurrentDictionary<string, IImmutableList<Action<Section>>> _handlers = new ConcurrentDictionary<string, IImmutableList<Action<Section>>>();

		/// <summary>
		/// See base class/interface method.
		/// </summary>
		public IDisposable Subscribe(string key, Action<Section> handler)
		{
			_Logger.Trace(SectionDiscoveryStrings.SUBSCRIPTION_ADD_FORMAT, SectionDiscoveryStrings.SUBSCRIPTION_ADD_MESSAGE, key);

			// The same handler may be added twice; it is then called twice per update, and one
			// disposal removes only one instance.
			_handlers.AddOrUpdate(
				key,
				(_) => ImmutableList.Create(handler),
				(_, x) => x.Add(handler));

			return Disposable.Create(() =>
			{
				IImmutableList<Action<Section>> oldHandlers;
				if (_handlers.TryGetValue(key, out oldHandlers))
				{
					// Compare-and-swap loop: the update only succeeds if the stored list is still
					// the one read, so a concurrent Subscribe or unsubscribe is never lost; on
					// failure the current list is re-read and the removal retried.
					while (!_handlers.TryUpdate(key, oldHandlers.Remove(handler), oldHandlers))
					{
						if (!_handlers.TryGetValue(key, out oldHandlers))
						{
							_Logger.Error(CultureInfo.InvariantCulture, SectionDiscoveryStrings.SUBSCRIPTION_EXISTING, key);
							break;
						}
					}
				}
				else
				{
					_Logger.Error(CultureInfo.InvariantCulture, SectionDiscoveryStrings.SUBSCRIPTION_EXISTING, key);
				}
			});
		}

		/// <summary>
		/// See base class/interface method.
		/// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sections", Justification = "Parameter needed for lamda function.")]
        public void TriggerSectionsUpdate(ICollection<Section> sections)
		{
			_Logger.Trace(SectionDiscoveryStrings.SUBSCRIPTION_NOTIFY_UPDATE);

			// Subscribers run on a thread-pool task, so this call returns before any handler runs
			// and handlers may run concurrently with later updates; sections is read only when the
			// task runs.
			Task.Run(() =>
			{
				foreach (var section in sections)
				{
					// Sections without a value are skipped, so subscribers never see them.
					if (section.HasValue)
					{
						string key = section.Metadata.Key;
						_Logger.Trace(SectionDiscoveryStrings.SUBSCRIPTION_NOTIFY_UPDATE_KEY, SectionDiscoveryStrings.SUBSCRIPTION_NOTIFY_UPDATE, key);
						IImmutableList<Action<Section>> actions;

						if (_handlers.TryGetValue(key, out actions))
						{
							// Iterates the immutable list captured above, so subscriptions added
							// or removed meanwhile do not affect this pass.
							foreach (var action in actions)
							{
								// Each handler is isolated: an exception is logged and the
								// remaining handlers still receive the section.
								try
								{
									action(section);
								}
								catch (Exception ex)
								{
									_Logger.Error(ex, SectionDiscoveryStrings.SUBSCRIPTION_HANDLER_FAILED, key);
								}
							}
						}
					}
				}
			});
		}
	}
}
