using System.Threading.Tasks.Dataflow;

namespace Foundation.Common.Events.Internal
{
    /// <summary>
    /// Like BroadcastBlock, offers each message, in order, to every linked target (a filtered
    /// link declines what its predicate rejects); unlike it, a message no target accepts goes to
    /// the unhandled target, when one is given.
    /// </summary>
    internal sealed class CustomBroadcastBlock<T> : IPropagatorBlock<T, T>
    {
        private readonly Func<T, T> _cloningFunction;
        private readonly ITargetBlock<T> _unhandledTarget;
        private readonly ActionBlock<T> _processor;
        private readonly List<(ITargetBlock<T> Target, bool PropagateCompletion)> _links = new List<(ITargetBlock<T>, bool)>();
        private readonly Task _completion;
        private long _messageId;

        public CustomBroadcastBlock() : this(null, new DataflowBlockOptions(), null)
        {
        }

        public CustomBroadcastBlock(Func<T, T> cloningFunction, DataflowBlockOptions options, ITargetBlock<T> unhandledTarget)
        {
            _cloningFunction = cloningFunction;
            _unhandledTarget = unhandledTarget;
            _processor = new ActionBlock<T>(Broadcast, new ExecutionDataflowBlockOptions
            {
                CancellationToken = options.CancellationToken,
                TaskScheduler = options.TaskScheduler,
                BoundedCapacity = options.BoundedCapacity
            });
            _completion = _processor.Completion.ContinueWith(PropagateCompletion, TaskScheduler.Default);
        }

        public Task Completion => _completion;

        public IDisposable LinkTo(ITargetBlock<T> target, DataflowLinkOptions linkOptions)
        {
            var link = (target, linkOptions?.PropagateCompletion ?? false);
            lock (_links)
                _links.Add(link);
            return new Unlinker(() =>
            {
                lock (_links)
                    _links.Remove(link);
            });
        }

        public DataflowMessageStatus OfferMessage(DataflowMessageHeader messageHeader, T messageValue, ISourceBlock<T> source, bool consumeToAccept) =>
            ((ITargetBlock<T>)_processor).OfferMessage(messageHeader, messageValue, source, consumeToAccept);

        public void Complete() => _processor.Complete();

        public void Fault(Exception exception) => ((IDataflowBlock)_processor).Fault(exception);

        T ISourceBlock<T>.ConsumeMessage(DataflowMessageHeader messageHeader, ITargetBlock<T> target, out bool messageConsumed)
        {
            messageConsumed = false;
            return default;
        }

        bool ISourceBlock<T>.ReserveMessage(DataflowMessageHeader messageHeader, ITargetBlock<T> target) => false;

        void ISourceBlock<T>.ReleaseReservation(DataflowMessageHeader messageHeader, ITargetBlock<T> target)
        {
        }

        private void Broadcast(T message)
        {
            (ITargetBlock<T> Target, bool)[] links;
            lock (_links)
                links = _links.ToArray();

            var accepted = false;
            foreach (var link in links)
            {
                var value = _cloningFunction is null ? message : _cloningFunction(message);
                var header = new DataflowMessageHeader(Interlocked.Increment(ref _messageId));
                if (link.Target.OfferMessage(header, value, this, false) == DataflowMessageStatus.Accepted)
                    accepted = true;
            }

            if (!accepted)
                _unhandledTarget?.Post(message);
        }

        private void PropagateCompletion(Task processorCompletion)
        {
            (ITargetBlock<T> Target, bool PropagateCompletion)[] links;
            lock (_links)
                links = _links.ToArray();

            foreach (var link in links.Where(x => x.PropagateCompletion))
            {
                if (processorCompletion.IsFaulted)
                    link.Target.Fault(processorCompletion.Exception);
                else
                    link.Target.Complete();
            }

            processorCompletion.GetAwaiter().GetResult();
        }

        private sealed class Unlinker : IDisposable
        {
            private Action _unlink;

            public Unlinker(Action unlink)
            {
                _unlink = unlink;
            }

            public void Dispose() => Interlocked.Exchange(ref _unlink, null)?.Invoke();
        }
    }
}
