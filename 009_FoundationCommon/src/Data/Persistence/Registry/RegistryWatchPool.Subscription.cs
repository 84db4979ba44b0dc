using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Data.Persistence.Registry
{
    internal sealed partial class RegistryWatchPool
    {
        private sealed partial class Subscription
        {
            private const int KEY_NOTIFY = 0x0010;
            private const int REG_NOTIFY_CHANGE_NAME = 0x1;
            private const int REG_NOTIFY_CHANGE_LAST_SET = 0x4;

            /// <summary>
            /// Opens the key for notification and watches it (and its subkeys) for changed names
            /// and values; Callback runs on a pool thread at each change and sets wakeEvent.
            /// </summary>
            public Subscription(RegistryKey registryKey, Action<Exception> onError, EventWaitHandle wakeEvent)
            {
                key = registryKey.Name;
                this.onError = onError;
                this.wakeEvent = wakeEvent;

                ParseKeyName(key, out var rootKey, out var subKey);
                int status;
                // Without the Windows registry API (Mono off Windows) the key has no watch, as when it cannot be opened.
                try { status = RegOpenKeyEx(rootKey, subKey, 0, KEY_NOTIFY, out registryHandle); }
                catch (DllNotFoundException ex) { throw new DataAccessException("Cannot open registry key " + key + " for change notification.", ex); }
                if (status != 0)
                    throw new DataAccessException("Cannot open registry key " + key + " for change notification.", new Win32Exception(status));

                Watch();
                registeredWaitHandle = ThreadPool.RegisterWaitForSingleObject(registryChangedEvent, Callback, null, Timeout.Infinite, false);
            }

            /// <summary>
            /// A notification fires once; after a change the watch is set again.
            /// </summary>
            public void ReRegister()
            {
                NeedsReRegister = false;
                Watch();
            }

            private void Watch()
            {
                var status = RegNotifyChangeKeyValue(registryHandle, true, REG_NOTIFY_CHANGE_NAME | REG_NOTIFY_CHANGE_LAST_SET, registryChangedEvent.SafeWaitHandle, true);
                if (status != 0)
                    throw new DataAccessException("Cannot watch registry key " + key + ".", new Win32Exception(status));
            }

            [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegOpenKeyExW")]
            private static extern int RegOpenKeyEx(IntPtr hKey, string subKey, int options, int samDesired, out SafeRegistryHandle result);

            [DllImport("advapi32.dll")]
            private static extern int RegNotifyChangeKeyValue(SafeRegistryHandle hKey, bool watchSubtree, int notifyFilter, SafeWaitHandle hEvent, bool asynchronous);
        }
    }
}
