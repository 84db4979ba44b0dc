/*
 * Runs an in-process event bus on TPL Dataflow blocks. Events and request wrappers are posted into
 * a buffer block, which feeds a broadcast block; each subscriber owns an ActionBlock linked to
 * that broadcast block through a type filter and an optional predicate. The broadcast block is
 * also given a second buffer that is linked to a separate broadcast block for unhandled-event
 * subscribers. Requests travel the same path as events, wrapped with a TaskCompletionSource that
 * the single registered handler completes, while the caller waits on its task. Each subscription
 * is kept in a dictionary so that Dispose can tear it down after the buffer has drained.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Foundation.Annotations;
using Foundation.Common.Events.Internal;
using NLog;

namespace Foundation.Common.Events
{
	public sealed class EventBus : IEventBus, IDisposable
	{
		/// <summary>
		/// Subscriptions attached to the main broadcast block, including request handlers, keyed by
		/// the id that is also given to their subscription object.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, ISubscription> DICT_SUBS_PUBLISH;
		private readonly ConcurrentDictionary<Guid, ISubscription> DICT_SUBS_UNHANDLED;
		private readonly BufferBlock<object> _mainBlock;
		private readonly CustomBroadcastBlock<object> _publishBlock;
		private readonly CustomBroadcastBlock<object> _unhandledBlock;
		/// <summary>
		/// Maps each closed RequestWrapper type to the id of its one handler, so there is one
		/// handler per request/response type pair.
		/// </summary>
		private readonly ConcurrentDictionary<Type, Guid> _requestHandlers;
		private readonly IDisposable _linkToPublish;
		private readonly IDisposable _unhandledLink;
		private bool _isDisposed;
		private static readonly ILogger _log;


		static EventBus()
		{
			_log = LogManager.GetCurrentClassLogger();
		}


		public EventBus()
		{
			DICT_SUBS_PUBLISH = new ConcurrentDictionary<Guid, ISubscription>();
			DICT_SUBS_UNHANDLED = new ConcurrentDictionary<Guid, ISubscription>();
			var blockBase = new BufferBlock<object>();
			_unhandledBlock = new CustomBroadcastBlock<object>();
			_mainBlock = new BufferBlock<object>();
			// blockBase is handed to the publish block and linked on to the unhandled block, so
			// anything the publish block places in it reaches the unhandled-event subscribers.
			_publishBlock = new CustomBroadcastBlock<object>(null, new DataflowBlockOptions(), blockBase);
			// PropagateCompletion lets Complete on the main buffer flow on to the publish block
			// when Dispose runs.
			_linkToPublish = _mainBlock.LinkTo(_publishBlock, new DataflowLinkOptions { PropagateCompletion = true });
			_unhandledLink = blockBase.LinkTo(_unhandledBlock, new DataflowLinkOptions { PropagateCompletion = true });
			_requestHandlers = new ConcurrentDictionary<Type, Guid>();
		}


		public void Dispose()
		{
			if (_isDisposed)
			{
				return;
			}

			_mainBlock.Complete();
			// Waiting here lets every message already buffered be offered to the publish block
			// before the links and subscriber blocks are torn down.
			_mainBlock.Completion.Wait();
			_linkToPublish.Dispose();
			_unhandledLink.Dispose();

			// Keys are copied to an array first because each subscription's dispose callback also
			// removes its own entry from the same dictionary.
			DisposeSubscriptions(DICT_SUBS_PUBLISH, DICT_SUBS_PUBLISH.Keys.ToArray());
			DisposeSubscriptions(DICT_SUBS_UNHANDLED, DICT_SUBS_UNHANDLED.Keys.ToArray());

			_isDisposed = true;
		}

		public void Publish<TEvent>(TEvent evt) where TEvent : EventBase
		{
			Check.NotNull(evt, nameof(evt));
			// Post's result is ignored, so an event posted after Dispose has completed the buffer
			// is dropped without an error.
			_mainBlock.Post(evt);
		}

		public async Task PublishAsync<TEvent>(TEvent evt) where TEvent : EventBase
		{
			Check.NotNull(evt, nameof(evt));
			await _mainBlock.SendAsync(evt);
		}

		public async Task PublishAsync<TEvent>(TEvent evt, CancellationToken token) where TEvent : EventBase
		{
			Check.NotNull(evt, nameof(evt));
			await _mainBlock.SendAsync(evt, token);
		}

		public ISubscription Subscribe<TEvent>(Action<TEvent> handler) where TEvent : EventBase
		{
			Check.NotNull(handler, nameof(handler));
			// Exceptions are caught and logged so that one failing handler does not fault its
			// ActionBlock, which would stop it from taking later events.
			var block = new ActionBlock<object>(x => {
				try
				{
					handler((TEvent)x);
				}
				catch (Exception ex)
				{
					_log.Error(ex, "Обработчик события {@EventType} завершился с ошибкой.", typeof(TEvent));
				}
			});
			// The handler is typed, but the block takes object; the link filter set up in
			// SetupSubscription makes sure only TEvent instances reach the cast.
			return SetupSubscription<TEvent>(_publishBlock, block, DICT_SUBS_PUBLISH);
		}

		public ISubscription Subscribe<TEvent>(Action<TEvent> handler, Func<TEvent, bool> predicate) where TEvent : EventBase
		{
			Check.NotNull(handler, nameof(handler));
			var block = new ActionBlock<object>(x => {
				try
				{
					handler((TEvent)x);
				}
				catch (Exception ex)
				{
					_log.Error(ex, "Обработчик события {@EventType} завершился с ошибкой.", typeof(TEvent));
				}
			});
			return SetupSubscription(_publishBlock, block, DICT_SUBS_PUBLISH, predicate);
		}

		public ISubscription Subscribe<TEvent>(Func<TEvent, Task> handler) where TEvent : EventBase
		{
			Check.NotNull(handler, nameof(handler));
			var block = new ActionBlock<object>(async x => {
				try
				{
					await handler((TEvent)x);
				}
				catch (Exception ex)
				{
					_log.Error(ex, "Обработчик события {@EventType} завершился с ошибкой.", typeof(TEvent));
				}
			});
			return SetupSubscription<TEvent>(_publishBlock, block, DICT_SUBS_PUBLISH);
		}

		public ISubscription Subscribe<TEvent>(Func<TEvent, Task> handler, Func<TEvent, bool> predicate) where TEvent : EventBase
		{
			Check.NotNull(handler, nameof(handler));
			var block = new ActionBlock<object>(async x => {
				try
				{
					await handler((TEvent)x);
				}
				catch (Exception ex)
				{
					_log.Error(ex, "Обработчик события {@EventType} завершился с ошибкой.", typeof(TEvent));
				}
			});
			return SetupSubscription(_publishBlock, block, DICT_SUBS_PUBLISH, predicate);
		}

		public TResponse Request<TRequest, TResponse>(TRequest request) where TRequest : RequestBase
		{
			// The lookup uses the closed wrapper type, so a handler for (Ping, int) does not
			// satisfy a request for (Ping, string).
			if (!_requestHandlers.TryGetValue(typeof(RequestWrapper<TRequest, TResponse>), out var _))
			{
				throw new InvalidOperationException($"У {typeof(TRequest)} нет ни одного обработчика, {typeof(TResponse)}.");
			}

			var wrapper = new RequestWrapper<TRequest, TResponse>(request);
			// Result blocks the calling thread until the handler completes the wrapper; a handler
			// exception comes out wrapped in an AggregateException. If Post is refused, the
			// default of TResponse is returned.
			return _mainBlock.Post(wrapper) ? wrapper.Response.Result : default;
		}

		public async Task<TResponse> RequestAsync<TRequest, TResponse>(TRequest request) where TRequest : RequestBase
		{
			return await RequestAsync<TRequest, TResponse>(request, CancellationToken.None);
		}

		public async Task<TResponse> RequestAsync<TRequest, TResponse>(TRequest request, CancellationToken token) where TRequest : RequestBase
		{
			if (!_requestHandlers.TryGetValue(typeof(RequestWrapper<TRequest, TResponse>), out var _))
			{
				throw new InvalidOperationException($"У {typeof(TRequest)} нет ни одного обработчика, {typeof(TResponse)}.");
			}

			var wrapper = new RequestWrapper<TRequest, TResponse>(request);
			// SendAsync returns false when the buffer declines the message, for example after
			// Dispose, and the method then returns the default of TResponse rather than waiting.
			if (await _mainBlock.SendAsync(wrapper, token))
			{
				// Awaiting the task rethrows the handler's own exception, unlike the synchronous
				// Request.
				return await wrapper.Response;
			}

			return default;
		}

		public ISubscription AddRequestHandler<TRequest, TResponse>(Func<TRequest, TResponse> handler) where TRequest : RequestBase
		{
			Check.NotNull(handler, nameof(handler));
			var key = Guid.NewGuid();
			// GetOrAdd returns the stored id. If another handler already owns the key, the new
			// Guid differs from it and registration is refused. Example: a second
			// AddRequestHandler for (Ping, int) gets the first handler's id back and throws.
			if (_requestHandlers.GetOrAdd(typeof(RequestWrapper<TRequest, TResponse>), key) != key)
			{
				throw new InvalidOperationException($"У {typeof(TRequest)} уже есть обработчик {typeof(TResponse)}.");
			}

			var block = new ActionBlock<object>(x => {
				var wrapper = (RequestWrapper<TRequest, TResponse>)x;
				try
				{
					TResponse response = handler(wrapper.Request);
					wrapper.SetResponse(response);
				}
				catch (Exception ex)
				{
					// A handler failure is passed back to the waiting caller through the wrapper's
					// task instead of being logged.
					wrapper.SetException(ex);
				}
			});
			// The same id is used for both the handler map and the subscription dictionary, so one
			// dispose removes both entries.
			return SetupRequestSubscription<RequestWrapper<TRequest, TResponse>>(block, key);
		}

		public ISubscription AddRequestHandler<TRequest, TResponse>(Func<TRequest, Task<TResponse>> handler) where TRequest : RequestBase
		{
			Check.NotNull(handler, nameof(handler));
			var requestId = Guid.NewGuid();
			if (_requestHandlers.GetOrAdd(typeof(RequestWrapper<TRequest, TResponse>), requestId) != requestId)
			{
				throw new InvalidOperationException($"У {typeof(TRequest)} уже есть обработчик {typeof(TResponse)}.");
			}

			var block = new ActionBlock<object>(async x => {
				var wrapper = (RequestWrapper<TRequest, TResponse>)x;
				try
				{
					TResponse response = await handler(wrapper.Request);
					wrapper.SetResponse(response);
				}
				catch (Exception ex)
				{
					wrapper.SetException(ex);
				}
			});
			return SetupRequestSubscription<RequestWrapper<TRequest, TResponse>>(block, requestId);
		}

		public ISubscription AddUnhandledEventsHandler<TEvent>(Action<TEvent> handler) where TEvent : EventBase
		{
			Check.NotNull(handler, nameof(handler));
			var block = new ActionBlock<object>(x => {
				try
				{
					handler((TEvent)x);
				}
				catch (Exception ex)
				{
					_log.Error(ex, "Обработчик события {@EventType} завершился с ошибкой.", typeof(TEvent));
				}
			});
			return SetupSubscription<TEvent>(_unhandledBlock, block, DICT_SUBS_UNHANDLED);
		}

		public ISubscription AddUnhandledEventsHandler<TEvent>(Action<TEvent> handler, Func<TEvent, bool> predicate) where TEvent : EventBase
		{
			Check.NotNull(handler, nameof(handler));
			var block = new ActionBlock<object>(x => {
				try
				{
					handler((TEvent)x);
				}
				catch (Exception ex)
				{
					_log.Error(ex, "Обработчик события {@EventType} завершился с ошибкой.", typeof(TEvent));
				}
			});
			return SetupSubscription(_unhandledBlock, block, DICT_SUBS_UNHANDLED, predicate);
		}

		public ISubscription AddUnhandledEventsHandler<TEvent>(Func<TEvent, Task> handler) where TEvent : EventBase
		{
			Check.NotNull(handler, nameof(handler));
			var block = new ActionBlock<object>(async x => {
				try
				{
					await handler((TEvent)x);
				}
				catch (Exception ex)
				{
					_log.Error(ex, "Обработчик события {@EventType} завершился с ошибкой.", typeof(TEvent));
				}
			});
			return SetupSubscription<TEvent>(_unhandledBlock, block, DICT_SUBS_UNHANDLED);
		}

		public ISubscription AddUnhandledEventsHandler<TEvent>(Func<TEvent, Task> handler, Func<TEvent, bool> predicate) where TEvent : EventBase
		{
			Check.NotNull(handler, nameof(handler));
			var block = new ActionBlock<object>(async x => {
				try
				{
					await handler((TEvent)x);
				}
				catch (Exception ex)
				{
					_log.Error(ex, "Обработчик события {@EventType} завершился с ошибкой.", typeof(TEvent));
				}
			});
			return SetupSubscription(_unhandledBlock, block, DICT_SUBS_UNHANDLED, predicate);
		}


		/// <summary>
		/// Links a subscriber block to the given broadcast block and records it in the given
		/// dictionary. The callback given to the subscription completes the subscriber block and
		/// removes its entry.
		/// </summary>
		private ISubscription SetupSubscription<TEvent>(CustomBroadcastBlock<object> block, ActionBlock<object> subBlock, ConcurrentDictionary<Guid, ISubscription> subscriptions, Func<TEvent, bool> predicate = null)
		{
			var id = Guid.NewGuid();
			// The is-test also matches subclasses, so a subscription to a base event type receives
			// every derived event. The predicate is consulted only after the type matches.
			var link = block.LinkTo(subBlock, message => message is TEvent e && (predicate == null || predicate.Invoke(e)));
			var sub = new EventBusSubscription(id, link, () => {
				subBlock.Complete();
				subscriptions.TryRemove(id, out _);
			});
			// Guid.NewGuid makes a clash unlikely, but a failed add is logged and thrown rather
			// than leaving a link with no record.
			if (!subscriptions.TryAdd(id, sub))
			{
				_log.Error("Не удалось добавить обработчик события {@SubId} в список обработчиков.", id);
				throw new InvalidOperationException("Не удалось добавить обработчик события в список обработчиков.");
			}
			return sub;
		}

		private ISubscription SetupRequestSubscription<TRequest>(ActionBlock<object> block, Guid id)
		{
			// Request handlers hang off the main publish block and are selected only by wrapper
			// type, so requests share ordering and buffering with ordinary events.
			var link = _publishBlock.LinkTo(block, x => x is TRequest);
			var sub = new EventBusSubscription(id, link, () => {
				block.Complete();
				DICT_SUBS_PUBLISH.TryRemove(id, out _);
				// Removing the type key lets a new handler be registered for the same
				// request/response pair after this one is disposed.
				_requestHandlers.TryRemove(typeof(TRequest), out _);
			});
			if (!DICT_SUBS_PUBLISH.TryAdd(id, sub))
			{
				_log.Error("Не удалось добавить обработчик события {@SubId} в список обработчиков.", id);
				throw new InvalidOperationException("Не удалось добавить обработчик запроса в список обработчиков.");
			}

			return sub;
		}

		private void DisposeSubscriptions(ConcurrentDictionary<Guid, ISubscription> subscriptions, Guid[] ids)
		{
			foreach (var subId in ids)
			{
				// TryRemove takes ownership of the entry before disposing, so the later removal
				// inside the dispose callback finds nothing and does no harm.
				if (subscriptions.TryRemove(subId, out var sub))
				{
					sub.Dispose();
				}
				else
				{
					_log.Error("Не удалось найти {@SubId} в списке подписок.", subId);
				}
			}
		}

		/// <summary>
		/// Carries one request through the pipeline together with the task its caller waits on. It
		/// is private, so only this bus can build or complete one.
		/// </summary>
		private class RequestWrapper<TRequest, TResponse>
		{
			private readonly TaskCompletionSource<TResponse> _response;
			private readonly TRequest _request;

			internal RequestWrapper(TRequest request)
			{
				_request = request;
				// RunContinuationsAsynchronously keeps the awaiting caller's continuation off the
				// handler's ActionBlock thread, so caller code cannot hold up the handler's block.
				_response = new TaskCompletionSource<TResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
			}

			internal TRequest Request => _request;

			internal Task<TResponse> Response => _response.Task;

			internal void SetResponse(TResponse response)
			{
				// SetResult throws if the task is already completed, whereas SetException below
				// uses TrySetException and ignores a second completion.
				_response.SetResult(response);
			}

			internal void SetException(Exception ex)
			{
				_response.TrySetException(ex);
			}
		}
	}
}
