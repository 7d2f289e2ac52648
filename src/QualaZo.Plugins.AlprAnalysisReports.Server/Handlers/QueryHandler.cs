/*
 * Shared by the query handlers: runs a query's work off the event thread with a cancellation token
 * kept under the query's message id until the work ends, and cancels that token on request.
 */
using System.Collections.Concurrent;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Handlers;

public abstract class QueryHandler
{
    private readonly ConcurrentDictionary<int, CancellationTokenSource> _cancellations = new();
    private readonly LoggerWrapper _logger;

    protected QueryHandler(LoggerWrapper logger)
    {
        _logger = logger;
    }

    protected void Run(int messageId, Func<CancellationToken, Task> work)
    {
        var cancellation = new CancellationTokenSource();
        _cancellations[messageId] = cancellation;

        _ = Task.Run(async () =>
        {
            try
            {
                await work(cancellation.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, $"Could not answer the query {messageId}.");
            }
            finally
            {
                _cancellations.TryRemove(messageId, out _);
            }
        });
    }

    protected void Cancel(int messageId)
    {
        if (_cancellations.TryGetValue(messageId, out var cancellation))
        {
            cancellation.Cancel();
        }
    }
}
