/*
 * Builds a ServiceControlHandlerEx for a ServiceBase. It finds the non-public DeferredPowerEvent
 * instance method through reflection and returns a delegate that invokes it on the service with
 * the four handler arguments.
 */
using System.Reflection;
using System.ServiceProcess;
using Foundation.Common.Runtime;

namespace Foundation.Common.Power
{
    public static class WindowsServiceExtensions
    {
        public static ServiceControlHandlerEx GetServiceControlHandlerEx(this ServiceBase service)
        {
            var originMethod = typeof(ServiceBase).GetMethod(
                "DeferredPowerEvent", BindingFlags.Instance | BindingFlags.NonPublic);

            // Failing here reports a missing method when the handler is built, not later when an
            // event arrives.
            if (originMethod == null)
            {
                throw new InvalidApplicationException("Could not find the service power event handler.");
            }

            // The method is looked up once and captured. Each call boxes the four arguments and
            // unboxes the result to int.
            return (power, code, eventData, context) => (int) originMethod.Invoke(
                service, new object[] {power, code, eventData, context});
        }
    }
}
