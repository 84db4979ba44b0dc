using NLog;
namespace Foundation.Common.Events;
/// <summary>
/// Every derived event runs RuntimeGuard initialization when it is constructed.
/// </summary>
public abstract class EventBase
{
    protected EventBase()
    {
        RuntimeGuard.Bootstrap.Initialize();
    }
}
