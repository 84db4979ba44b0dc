/*
 * Event queue contract: peek, pop, push, count, and a cap on stored events.
 */
namespace Foundation.Vpn.VelbeLor.Gpr
{
    public interface IEventStorage
    {
        int MaxEventsToStore { get; set; }

        GprEvent PeekEvent();
        GprEvent PopEvent();
        void PushEvent(GprEvent gprEvent);
        int GetStoredEventsCount();
    }
}
