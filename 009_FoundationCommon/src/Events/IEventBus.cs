namespace Foundation.Common.Events
{
    /// <summary>
    /// A subscription to the bus; disposing it ends the subscription.
    /// </summary>
    public interface ISubscription : IDisposable
    {
        Guid Id { get; }
    }

    /// <summary>
    /// A request sent through the bus to the one handler registered for its request and response
    /// types.
    /// </summary>
    public abstract class RequestBase
    {
    }

    /// <summary>
    /// Publishes events to their subscribers and requests to their handler. An event that no
    /// subscriber takes goes to the unhandled-events handlers.
    /// </summary>
    public interface IEventBus
    {
        void Publish<TEvent>(TEvent evt) where TEvent : EventBase;

        Task PublishAsync<TEvent>(TEvent evt) where TEvent : EventBase;

        Task PublishAsync<TEvent>(TEvent evt, CancellationToken token) where TEvent : EventBase;

        ISubscription Subscribe<TEvent>(Action<TEvent> handler) where TEvent : EventBase;

        ISubscription Subscribe<TEvent>(Action<TEvent> handler, Func<TEvent, bool> predicate) where TEvent : EventBase;

        ISubscription Subscribe<TEvent>(Func<TEvent, Task> handler) where TEvent : EventBase;

        ISubscription Subscribe<TEvent>(Func<TEvent, Task> handler, Func<TEvent, bool> predicate) where TEvent : EventBase;

        TResponse Request<TRequest, TResponse>(TRequest request) where TRequest : RequestBase;

        Task<TResponse> RequestAsync<TRequest, TResponse>(TRequest request) where TRequest : RequestBase;

        Task<TResponse> RequestAsync<TRequest, TResponse>(TRequest request, CancellationToken token) where TRequest : RequestBase;

        ISubscription AddRequestHandler<TRequest, TResponse>(Func<TRequest, TResponse> handler) where TRequest : RequestBase;

        ISubscription AddRequestHandler<TRequest, TResponse>(Func<TRequest, Task<TResponse>> handler) where TRequest : RequestBase;

        ISubscription AddUnhandledEventsHandler<TEvent>(Action<TEvent> handler) where TEvent : EventBase;

        ISubscription AddUnhandledEventsHandler<TEvent>(Action<TEvent> handler, Func<TEvent, bool> predicate) where TEvent : EventBase;

        ISubscription AddUnhandledEventsHandler<TEvent>(Func<TEvent, Task> handler) where TEvent : EventBase;

        ISubscription AddUnhandledEventsHandler<TEvent>(Func<TEvent, Task> handler, Func<TEvent, bool> predicate) where TEvent : EventBase;
    }
}
