/*
 * Shared by the response services: a query that succeeded and was not cancelled sends its table
 * as its result; every query is then completed, as not successful with an error when it failed or
 * was cancelled.
 */
using System.Data;
using Genetec.Sdk;
using Genetec.Sdk.Queries;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services;

public abstract class QueryResponseService
{
    private readonly IEngineService _engineService;

    protected QueryResponseService(IEngineService engineService)
    {
        _engineService = engineService;
    }

    protected void SendQueryResult(Guid pluginId, int messageId, Guid querySource, DataTable datatable, bool wasSuccessful, CancellationToken token)
    {
        var cancelled = token.IsCancellationRequested;
        var successful = wasSuccessful && !cancelled;
        if (successful)
        {
            _engineService.SendQueryResult(messageId, new ReportQueryResults(datatable));
            _engineService.SendQueryCompleted(messageId, querySource, pluginId, true, ReportError.None, null);
            return;
        }

        _engineService.SendQueryCompleted(
            messageId,
            querySource,
            pluginId,
            false,
            cancelled ? ReportError.Cancelled : ReportError.Failed,
            cancelled ? "The query was cancelled." : "The query failed; the plug-in's log tells why.");
    }
}
