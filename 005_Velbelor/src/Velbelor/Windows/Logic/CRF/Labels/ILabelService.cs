/*
 * Contract for typed labels stored under string keys: setting defaults, reading, plain,
 * conditional and first-time updates, and existence checks. Every value type must implement
 * IConvertible and IComparable<T>, as int, bool and string do.
 */
using System;

namespace Velbelor.Windows.Logic.CRF.Labels
{
    public interface ILabelService
    {
        void InitLabelDefaultValues();
        void UpdateLabelValue<T>(Label<T> label) where T : IConvertible, IComparable<T>;
        void UpdateLabelValue<T>(string key, T value, bool temp = false) where T : IConvertible, IComparable<T>;
        Label<T> GetLabelByKey<T>(string key) where T : IConvertible, IComparable<T>;
        void UpdateLabelIfWasEqual<T>(string key, T value, T valueToCheck) where T : IConvertible, IComparable<T>;
        void UpdateLabelValueIfNotExist<T>(string key, T value, bool temp = false) where T : IConvertible, IComparable<T>;
        bool IsLabelExists(string key);
    }
}
