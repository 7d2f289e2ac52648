/*
 * Same shape as the activity-trail response service but for custom report args: the message id and
 * query source come from the received args, and everything else passes unchanged to the base
 * class's SendQueryResult.
 */
using System.Data;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using QualaZo.Plugins.AlprAnalysisReports.Server.Args;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services;

/// <summary>
/// Sends a custom report query's rows and completion back to the platform.
/// </summary>
public sealed class CustomQueryResponseService : QueryResponseService, ICustomQueryResponseService
{
    public CustomQueryResponseService(IEngineService engineService)
        : base(engineService)
    {
    }

    public void SendQueryResult(Guid pluginId, CustomReportQueryReceivedArgs args, DataTable datatable, bool wasSuccessful, CancellationToken token)
    {
        SendQueryResult(pluginId, args.MessageId, args.QuerySource, datatable, wasSuccessful, token);
    }
}
