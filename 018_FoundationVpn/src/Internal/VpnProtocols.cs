/*
 * Works out which VPN protocols can be used. Initialize checks each injected protocol for
 * availability, waits for the first configuration from the discoverer and applies it, then raises
 * Initialized and subscribes to later configuration changes. Each change is applied through the
 * task queue, which the two getters also read through. A getter called before initialization ends
 * waits on the Initialized event, so it completes only after Initialize has run. The supported set
 * is the available names that are also configured, plus the always-supported names, cut down to
 * the native protocol on ARM machines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Arm;
using Foundation.Common.Reactive;
using Foundation.Common.Threading;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.VpnProtocols;
using NLog;

namespace Foundation.Vpn.Internal;

internal sealed class VpnProtocols : IVpnProtocols, IInitializable, IAsyncDisposable, IDisposable
{
	private static readonly NLog.ILogger Logger = LogManager.GetCurrentClassLogger();

	private readonly IEnumerable<IVpnProtocol> _vpnProtocols;

	private readonly IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> _vpnProtocolsDiscoverer;

	/// <summary>
	/// Names whose IsAvailable check passed. Only Initialize fills it. Like the other two sets, it
	/// compares names ignoring case.
	/// </summary>
	private readonly HashSet<string> _availableProtocols;

	private readonly HashSet<string> _configuredProtocols;

	private readonly HashSet<string> _alwaysSupportedProtocols;

	private readonly TaskQueue _taskQueue;

	private readonly DisposableBag _disposables;

	/// <summary>
	/// Replaced as a whole by UpdateSupportedProtocols, never changed in place. It stays empty
	/// until the first configuration is applied.
	/// </summary>
	private IEnumerable<string> _supportedProtocols;

	private bool _isInitialized;

	/// <summary>
	/// Backing field for Initialized. The accessors retry a compare-exchange until no other thread
	/// has swapped the delegate between read and write, so concurrent subscribes and unsubscribes
	/// are not lost.
	/// </summary>
	private EventHandler _initializedHandler;

	private event EventHandler Initialized
	{
		add
		{
			EventHandler eventHandler = _initializedHandler;
			EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref _initializedHandler, value2, eventHandler2);
			}
			while ((object)eventHandler != eventHandler2);
		}
		remove
		{
			EventHandler eventHandler = _initializedHandler;
			EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref _initializedHandler, value2, eventHandler2);
			}
			while ((object)eventHandler != eventHandler2);
		}
	}

	public VpnProtocols([NotNull] IEnumerable<IVpnProtocol> vpnProtocols, [NotNull] IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> vpnProtocolsDiscoverer)
	{
		global::Foundation.Annotations.Check.NotNull(vpnProtocols, "vpnProtocols");
		global::Foundation.Annotations.Check.NotNull(vpnProtocolsDiscoverer, "vpnProtocolsDiscoverer");
		_vpnProtocols = vpnProtocols;
		_vpnProtocolsDiscoverer = vpnProtocolsDiscoverer;
		_availableProtocols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		_configuredProtocols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		_alwaysSupportedProtocols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		_taskQueue = new TaskQueue();
		_supportedProtocols = Enumerable.Empty<string>();
		_disposables = new DisposableBag(1);
		_isInitialized = false;
	}

	/// <summary>
	/// Uses the same waiting pattern as GetActualProtocolsByPriorityAsync.
	/// </summary>
	public async Task<IEnumerable<string>> GetSupportedProtocolsAsync()
	{
		if (_isInitialized)
		{
			return await _taskQueue.Enqueue(() => _supportedProtocols).ConfigureAwait(continueOnCapturedContext: false);
		}
		// RunContinuationsAsynchronously keeps awaiters of tcs from running inline on the thread
		// that raises Initialized.
		TaskCompletionSource<IEnumerable<string>> tcs = new TaskCompletionSource<IEnumerable<string>>(TaskCreationOptions.RunContinuationsAsynchronously);
		EventHandler handler = null;
		handler = delegate
		{
			// The handler removes itself, so it acts once. TrySetResult also ignores a second call
			// if both the event and the direct call below reach it.
			Initialized -= handler;
			tcs.TrySetResult(_supportedProtocols);
		};
		Initialized += handler;
		// Covers Initialize finishing after the first flag check but before the handler was
		// attached, when the event would already have fired.
		if (Volatile.Read(ref _isInitialized))
		{
			handler(this, EventArgs.Empty);
		}
		// The queued work blocks on tcs.Task until initialization sets its result.
		return await _taskQueue.Enqueue(() => tcs.Task.GetAwaiter().GetResult()).ConfigureAwait(continueOnCapturedContext: false);
	}

	/// <summary>
	/// Returns the configured names as a hash set, which carries no ordering.
	/// </summary>
	public async Task<IEnumerable<string>> GetActualProtocolsByPriorityAsync()
	{
		if (_isInitialized)
		{
			return await _taskQueue.Enqueue(() => _configuredProtocols).ConfigureAwait(continueOnCapturedContext: false);
		}
		TaskCompletionSource<IEnumerable<string>> tcs = new TaskCompletionSource<IEnumerable<string>>(TaskCreationOptions.RunContinuationsAsynchronously);
		EventHandler handler = null;
		handler = delegate
		{
			Initialized -= handler;
			tcs.TrySetResult(_configuredProtocols);
		};
		Initialized += handler;
		if (Volatile.Read(ref _isInitialized))
		{
			handler(this, EventArgs.Empty);
		}
		return await _taskQueue.Enqueue(() => tcs.Task.GetAwaiter().GetResult()).ConfigureAwait(continueOnCapturedContext: false);
	}

	public async void Initialize()
	{
		List<string> list = new List<string>();
		using (IEnumerator<IVpnProtocol> enumerator = _vpnProtocols.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				IVpnProtocol current = enumerator.Current;
				// Each protocol is checked in turn, so one slow check delays all later ones.
				if (await current.IsAvailable().ConfigureAwait(continueOnCapturedContext: false))
				{
					if (ArmHelper.IsArmMachine() && current.Name.Equals(NativeVpnProtocol.Name, StringComparison.OrdinalIgnoreCase))
					{
						list.Add(current.Name);
					}
					else
					{
						list.Add(current.Name);
					}
				}
				else
				{
					Logger.Debug(CultureInfo.InvariantCulture, "VPN protocol {0} is not available on the device", current.Name);
				}
			}
		}
		_availableProtocols.UnionWith(list);
		// "Fallback" is added to the supported set whatever is available or configured, except on
		// ARM, where the filter removes it.
		_alwaysSupportedProtocols.Add("Fallback");
		// The first configuration is applied before the flag is set, so waiting getters never see
		// the empty initial set.
		VpnProtocolsConfiguration obj = await _vpnProtocolsDiscoverer.GetObservable().GetNextAsync().ConfigureAwait(continueOnCapturedContext: false);
		await ApplyConfigurationAsync(obj);
		// The flag is set before the handlers run, so a getter that checks it after this point
		// reads directly.
		_isInitialized = true;
		_initializedHandler?.Invoke(this, EventArgs.Empty);
		// The subscription is owned by _disposables, which both dispose methods release.
		_disposables.Add(_vpnProtocolsDiscoverer.GetObservable().Subscribe(OnVpnProtocolsChanged));
	}

	public async ValueTask DisposeAsync()
	{
		_disposables.Dispose();
		await _taskQueue.DisposeAsync().ConfigureAwait(continueOnCapturedContext: false);
		Dispose();
	}

	public void Dispose()
	{
		_disposables.Dispose();
		_taskQueue.Dispose();
	}

	private void OnVpnProtocolsChanged(VpnProtocolsConfiguration protocolsConfiguration)
	{
		Logger.Trace("OnVpnProtocolsChanged");
		// Queued so that each update runs in the same queue the getters read through.
		_taskQueue.Enqueue(() => ApplyConfigurationAsync(protocolsConfiguration));
	}

	private Task ApplyConfigurationAsync(VpnProtocolsConfiguration c)
	{
		UpdateConfiguredProtocols(c);
		UpdateSupportedProtocols();
		if (Logger.IsDebugEnabled)
		{
			Logger.Debug(CultureInfo.InvariantCulture, "Priority: [{0}], Protocols: [{1}], SupportedProtocols: [{2}]", string.Join(", ", _availableProtocols), string.Join(", ", _configuredProtocols), string.Join(", ", _supportedProtocols));
		}
		return Task.CompletedTask;
	}

	private void UpdateConfiguredProtocols(VpnProtocolsConfiguration c)
	{
		_configuredProtocols.Clear();
		// Duplicate names that differ only in case collapse into one entry.
		_configuredProtocols.UnionWith(c.Protocols.Select((VpnProtocolConfiguration protocol) => protocol.Name));
	}

	/// <summary>
	/// Example: available {A, B}, configured {B, C} gives {B}, plus "Fallback" gives {B, Fallback}.
	/// On ARM every name but the native one is removed, so the result is just the native name if it
	/// was both available and configured, otherwise empty.
	/// </summary>
	private void UpdateSupportedProtocols()
	{
		HashSet<string> hashSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		hashSet.UnionWith(_availableProtocols);
		hashSet.IntersectWith(_configuredProtocols);
		hashSet.UnionWith(_alwaysSupportedProtocols);
		if (ArmHelper.IsArmMachine())
		{
			hashSet.RemoveWhere((string protocol) => !protocol.Equals(NativeVpnProtocol.Name, StringComparison.OrdinalIgnoreCase));
		}
		_supportedProtocols = hashSet;
	}
}
