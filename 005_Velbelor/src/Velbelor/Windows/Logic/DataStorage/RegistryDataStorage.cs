/*
 * Stores and reads named values under one subkey of the current user's registry hive. Every
 * exception is swallowed, so a failed write is lost silently and a failed read returns the
 * caller's default.
 */
using System;
using System.Security;
using Microsoft.Win32;

namespace Velbelor.Windows.Logic.DataStorage
{
    internal class RegistryDataStorage : IDataStorage
    {
        private readonly string _subKeyPath;

        public RegistryDataStorage(string subKeyPath)
        {
            _subKeyPath = subKeyPath;
        }

        public void Write<TValue>(string key, TValue value)
        {
            try
            {
                // CreateSubKey opens the subkey, or creates it when absent, so the first write
                // works on a fresh profile.
                using (var k = Registry.CurrentUser.CreateSubKey(_subKeyPath))
                {
                    k?.SetValue(key, value);
                }
            }
            catch (SecurityException)
            {
            }
            catch (Exception)
            {
            }
        }

        public TValue Read<TValue>(string key,
            TValue defaultValue = default)
        {
            try
            {
                using (var k = Registry.CurrentUser.OpenSubKey(_subKeyPath))
                {
                    var stored = k?.GetValue(key);
                    if (stored == null)
                    {
                        return defaultValue;
                    }

                    // GetValue returns an object, such as a string or int. ChangeType converts it
                    // to TValue, and a failed conversion is caught below and yields the default.
                    return (TValue)Convert.ChangeType(stored,
                        typeof(TValue));
                }
            }
            catch (SecurityException)
            {
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
