/*
 * Sends the result table of a received activity-trail query back for the given plugin, together
 * with a success flag and a cancellation token.
 */
using System;
using System.Data;
using System.Threading;
using QualaZo.Plugins.AlprAnalysisReports.Server.Args;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services
{
    public interface IActivityTrailsQueryResponseService
    {
        void SendQueryResult(Guid pluginId, ActivityTrailsReportQueryReceivedArgs args, DataTable datatable, bool wasSuccessful, CancellationToken token);
    }
}
