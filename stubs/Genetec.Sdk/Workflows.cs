/*
 * Stand-in for the platform SDK (not served): the request manager, which passes a request to the
 * handler registered for its type and waits for that handler's response.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Genetec.Sdk.Workflows
{
    /// <summary>
    /// Keeps one handler for each pair of request and response types, and adding a handler for a
    /// pair that already has one replaces it. Sending a request looks up that pair and calls the
    /// handler on the caller's thread with a fresh completion, then waits for whichever ends first:
    /// the completion's task or the timeout.
    /// </summary>
    public sealed class RequestCompletion<TResponse>
    {
        private readonly TaskCompletionSource<TResponse> _completion = new TaskCompletionSource<TResponse>();

        internal Task<TResponse> Task => _completion.Task;
    }

    public sealed class RequestManager
    {
        private readonly ConcurrentDictionary<(Type, Type), Delegate> _handlers = new ConcurrentDictionary<(Type, Type), Delegate>();

        public void AddRequestHandler<TRequest, TResponse>(Action<TRequest, RequestCompletion<TResponse>> handlerAction)
        {
            _handlers[(typeof(TRequest), typeof(TResponse))] = handlerAction;
        }

        public void RemoveRequestHandler<TRequest, TResponse>(Action<TRequest, RequestCompletion<TResponse>> handlerAction)
        {
            _handlers.TryRemove((typeof(TRequest), typeof(TResponse)), out _);
        }

        public Task<TResponse> SendRequestAsync<TRequest, TResponse>(Guid recipientId, TRequest request)
        {
            return SendRequestAsync<TRequest, TResponse>(recipientId, request, Timeout.InfiniteTimeSpan);
        }

        public async Task<TResponse> SendRequestAsync<TRequest, TResponse>(Guid recipientId, TRequest request, TimeSpan timeout)
        {
            if (!_handlers.TryGetValue((typeof(TRequest), typeof(TResponse)), out var handler))
            {
                throw new InvalidOperationException($"No handler for {typeof(TRequest).Name} at {recipientId}.");
            }

            var completion = new RequestCompletion<TResponse>();
            ((Action<TRequest, RequestCompletion<TResponse>>)handler)(request, completion);
            if (await System.Threading.Tasks.Task.WhenAny(completion.Task, System.Threading.Tasks.Task.Delay(timeout)).ConfigureAwait(false) != completion.Task)
            {
                throw new TimeoutException($"{typeof(TRequest).Name} got no response in {timeout}.");
            }

            return await completion.Task.ConfigureAwait(false);
        }
    }
}
