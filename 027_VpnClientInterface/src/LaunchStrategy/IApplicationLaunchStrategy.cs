/*
 * Internal contract whose implementations do their work in one parameterless Execute call.
 */
namespace Velbelor.Windows.Interface.LaunchStrategy
{
    internal interface IApplicationLaunchStrategy
    {
        void Execute();
    }
}
