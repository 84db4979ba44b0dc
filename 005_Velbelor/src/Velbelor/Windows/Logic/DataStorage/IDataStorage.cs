/*
 * Declares a keyed store for typed values, with reads falling back to a caller-supplied default.
 */
namespace Velbelor.Windows.Logic.DataStorage
{
    public interface IDataStorage
    {
        void Write<TValue>(string key, TValue value);
        TValue Read<TValue>(string key, TValue defaultValue = default);
    }
}
