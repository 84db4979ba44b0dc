/*
 * Internal contract for services that expose a single parameterless Start method.
 */
namespace Velbelor.Windows.Sdk.Services
{
    internal interface IStartable
    {
        void Start();
    }
}
