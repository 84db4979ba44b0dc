/*
 * Wraps one open registry key as a data container: values are read and decoded through
 * RegistryCodec, written or deleted, and subkeys are listed, deleted or opened as child containers
 * through a pool. The static OpenKey turns a "HIVE[32|64]:path" string into an opened or created
 * RegistryKey, which the factory then hands to the constructor. ValueChanged handlers go through a
 * RefCountEventSubscriber whose subscribe callback registers the key with the shared watch pool
 * and whose unsubscribe callback disposes that registration. Dispose releases the child pool, any
 * active watcher and the key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using Foundation.Annotations;
using Foundation.Common.Diagnostics;
using Foundation.Common.Serialization;
using Microsoft.Win32;
using NLog;

namespace Foundation.Common.Data.Persistence.Registry
{
    [DebuggerDisplay("Key = {_registryKey}")]
    internal sealed class RegistryDataContainer : IRegistryDataContainer
    {
        /// <summary>
        /// Access rights used by OpenKey when a key is opened read-only; RegistryRights.ExecuteKey
        /// has the same value as ReadKey.
        /// </summary>
        public const RegistryRights ReadOnlyRights = RegistryRights.ExecuteKey;

        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();
        private readonly IRegistryWatchPool _registryWatchPool;
        private readonly RefCountEventSubscriber _eventSubscriber;
        private readonly RegistryKey _registryKey;
        private readonly string _keyName;
        private readonly ChildRegistryDataContainerPool _containerFactory;
        /// <summary>
        /// Set by the subscribe callback and cleared by the unsubscribe callback, so it stays null
        /// while no watch registration is active.
        /// </summary>
        private IDisposable? _registryKeyWatcher;
        private readonly bool _isReadOnly;
        /// <summary>
        /// Passed to RegistryCodec.ToRegistryValue on every Write to choose the stored value kind;
        /// false until a caller sets it.
        /// </summary>
        private bool _useOptimalFormat = false;

        public RegistryDataContainer(IRegistryWatchPool registryWatchPool, RegistryKey registryKey,
            bool isReadOnly = false)
        {
            Check.NotNull(registryWatchPool, nameof(registryWatchPool));
            Check.NotNull(registryKey, nameof(registryKey));

            _registryWatchPool = registryWatchPool;
            _registryKey = registryKey;
            // Cached so log messages and ToString can name the key without touching the
            // RegistryKey object.
            _keyName = registryKey.Name;

            _eventSubscriber = new RefCountEventSubscriber(
                subscriber =>
                {
                    try
                    {
                        // The watch pool invokes this callback on a change, and ValueChanged is
                        // then raised with this container as sender and empty args.
                        _registryKeyWatcher = _registryWatchPool.SubscribeToChanges(_registryKey,
                            () =>
                            {
                                subscriber.RaiseEvent(this, EventArgs.Empty);
                            });
                    }
                    catch (DataAccessException ex)
                    {
                        // A failed subscription is logged and reported but not rethrown, so adding
                        // a handler still succeeds; no change events arrive and the watcher stays
                        // null.
                        Log.Error(ex, "Cannot subscribe on change events registry key " + _keyName);
                        ExceptionPolicy.ReportException(ex);
                    }
                },
                _ =>
                {
                    _registryKeyWatcher?.Dispose();
                    _registryKeyWatcher = null;
                });

            // Children get the same watch pool, so their change subscriptions go through the one
            // shared pool.
            _containerFactory = new ChildRegistryDataContainerPool(_registryKey, _registryWatchPool);
            _isReadOnly = isReadOnly;
        }


        public event EventHandler ValueChanged
        {
            add => _eventSubscriber.Event += value;
            remove => _eventSubscriber.Event -= value;
        }

        /// <summary>
        /// Splits at the first colon: the part before it names the hive plus an optional 32/64 view
        /// suffix, the rest is the subkey path. Example: "HKLM64:Software\X" gives separator 4,
        /// view Registry64, hive text "HKLM" mapped to LocalMachine, and path "Software\X". A
        /// missing colon, a colon at index 0 or a colon as the last character throws; I/O, access
        /// and security failures yield null.
        /// </summary>
        public static RegistryKey? OpenKey(string key, bool readOnly)
        {
            Check.NotNull(key, nameof(key));

            int separator = key.IndexOf(':');
            if (separator <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(key), key, "Wrong format of the registry path");
            }

            if (separator == key.Length - 1)
            {
                throw new ArgumentOutOfRangeException(nameof(key), key, "Invalid registry path");
            }

            string registryHive = key.Substring(0, separator);
            RegistryView registryView = RegistryView.Default;
            // The suffix is stripped before parsing, so both "HKCU32" and "CurrentUser32" are
            // accepted.
            if (registryHive.EndsWith("32", StringComparison.OrdinalIgnoreCase))
            {
                registryView = RegistryView.Registry32;
                registryHive = registryHive.Substring(0, registryHive.Length - 2);
            }
            else if (registryHive.EndsWith("64", StringComparison.OrdinalIgnoreCase))
            {
                registryView = RegistryView.Registry64;
                registryHive = registryHive.Substring(0, registryHive.Length - 2);
            }

            // Case-insensitive parsing accepts full enum names; otherwise the short forms are
            // tried, and anything else becomes default(RegistryHive), which is none of the three
            // accepted hives, so the private overload throws.
            if (!Enum.TryParse(registryHive, true, out RegistryHive hive))
            {
                hive = registryHive.ToUpperInvariant() switch
                {
                    "HKLM" => RegistryHive.LocalMachine,
                    "HKCU" => RegistryHive.CurrentUser,
                    "HKU" => RegistryHive.Users,
                    _ => default
                };
            }

            string path = key.Substring(separator + 1);
            return OpenKey(hive, path, registryView, readOnly);
        }

        /// <summary>
        /// Only LocalMachine, CurrentUser and Users are allowed. On the handled failures the base
        /// key is disposed before null is returned.
        /// </summary>
        private static RegistryKey? OpenKey(RegistryHive hive, string path, RegistryView view, bool readOnly)
        {
            if (hive != RegistryHive.LocalMachine && hive != RegistryHive.CurrentUser && hive != RegistryHive.Users)
            {
                throw new ArgumentOutOfRangeException(nameof(hive), hive, "Invalid registry hive");
            }

            Check.NotNull(path, nameof(path));

            RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, view);
            if (NLogExtensions.IsTraceEnabled(Log))
            {
                Log.Trace(CultureInfo.InvariantCulture,
                    "Open registry key '{0}\\{1}' using {2} (RegistryView = {3})",
                    baseKey.Name,
                    path,
                    readOnly ? "readonly" : "writing",
                    view);
            }

            try
            {
                // Read-only mode opens an existing subkey and gives null if the path does not
                // exist; writable mode creates any missing part of the path.
                return readOnly
                    ? baseKey.OpenSubKey(
                        path,
                        RegistryKeyPermissionCheck.ReadSubTree,
                        ReadOnlyRights)
                    : baseKey.CreateSubKey(
                        path,
                        RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (IOException ex)
            {
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot open/create registry path: {0}", path);
                baseKey.Dispose();
                return null;
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot open/create registry path: {0}", path);
                baseKey.Dispose();
                return null;
            }
            catch (ObjectDisposedException ex)
            {
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot open/create registry path: {0}", path);
                baseKey.Dispose();
                return null;
            }
            catch (System.Security.SecurityException ex)
            {
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot open/create registry path: {0}", path);
                baseKey.Dispose();
                return null;
            }
            catch (Exception ex)
            {
                // Any exception not listed above is logged, the base key is disposed, and it is
                // rethrown.
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot open/create registry path: {0}", path);
                baseKey.Dispose();
                throw;
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} ( {1} )", nameof(RegistryDataContainer), _keyName);
        }

        public bool IsReadOnly => _isReadOnly;

        public bool UseOptimalFormat
        {
            get => _useOptimalFormat;
            set => _useOptimalFormat = value;
        }

        public void Delete(string container)
        {
            Check.NotEmpty(container, nameof(container));

            if (NLogExtensions.IsTraceEnabled(Log))
            {
                Log.Trace(CultureInfo.InvariantCulture, "{0}: Delete registry container '{1}' using {2}",
                    _keyName, container, "writing");
            }

            // throwOnMissingSubKey is false, so deleting a child that does not exist does nothing.
            _registryKey.DeleteSubKeyTree(container, false);
        }

        public bool TryRead(string key, Type targetType, [MaybeNullWhen(false)] out object value)
        {
            Check.NotNull(key, nameof(key));
            Check.NotNull(targetType, nameof(targetType));

            // Assigned before the try so the out value is defined even when a read exception is
            // caught below.
            value = null;

            try
            {
                // DoNotExpandEnvironmentNames returns expandable strings with their %NAME%
                // references left as stored.
                value = _registryKey.GetValue(key, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            }
            catch (IOException ex)
            {
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot read registry value '{0} ({1})'", _keyName, key);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot read registry value '{0} ({1})'", _keyName, key);
            }
            catch (ObjectDisposedException ex)
            {
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot read registry value '{0} ({1})'", _keyName, key);
            }
            catch (System.Security.SecurityException ex)
            {
                Log.Fatal(ex, CultureInfo.InvariantCulture, "Cannot read registry value '{0} ({1})'", _keyName, key);
            }

            // A missing value and a read that failed with one of the caught exceptions both end
            // here and report false.
            if (value == null)
            {
                return false;
            }

            // The codec converts the raw registry object in place to targetType; its result is the
            // method's result.
            return RegistryCodec.TryDecode(ref value, targetType);
        }

        /// <summary>
        /// Both enumerations return the names as they are at the moment of the call.
        /// </summary>
        public IEnumerable<string> EnumerateContainers() => _registryKey.GetSubKeyNames();

        public IEnumerable<string> EnumerateValues() => _registryKey.GetValueNames();

        public IDataContainer Open(string container)
        {
            Check.NotEmpty(container, nameof(container));

            if (NLogExtensions.IsTraceEnabled(Log))
            {
                Log.Trace(CultureInfo.InvariantCulture, "{0}: Open/create registry container '{1}' using {2}",
                    _keyName, container, "writing");
            }

            // The pool decides whether an existing child container is reused or a new one is
            // created.
            return _containerFactory.GetOrCreateChild(container);
        }

        public IDataContainer OpenReadOnly(string container)
        {
            Check.NotEmpty(container, nameof(container));

            if (NLogExtensions.IsTraceEnabled(Log))
            {
                Log.Trace(CultureInfo.InvariantCulture, "{0}: Open/create registry container '{1}' using {2}",
                    _keyName, container, "readonly");
            }

            return _containerFactory.GetOrCreateReadOnlyChild(container);
        }

        /// <summary>
        /// A null value deletes the named value; otherwise the codec turns the value into a
        /// storable object and picks its RegistryValueKind before SetValue.
        /// </summary>
        public void Write(string key, object value)
        {
            if (value == null)
            {
                try
                {
                    // DeleteValue throws ArgumentException when the value is absent; swallowing it
                    // makes deleting a missing value a no-op.
                    _registryKey.DeleteValue(key);
                }
                catch (ArgumentException)
                {
                }

                return;
            }

            RegistryValueKind valueKind = RegistryCodec.ToRegistryValue(ref value, UseOptimalFormat);
            try
            {
                _registryKey.SetValue(key, value, valueKind);
            }
            catch (Exception ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Cannot write registry value {0} ({1})", _keyName, key);
                Log.Fatal(ex, message);
                throw new DataAccessException(message, ex);
            }
        }

        /// <summary>
        /// Children are released first, then the watch registration, and the key they depend on
        /// last.
        /// </summary>
        public void Dispose()
        {
            _containerFactory.Dispose();
            _registryKeyWatcher?.Dispose();
            _registryKey.Dispose();
        }
    }
}
