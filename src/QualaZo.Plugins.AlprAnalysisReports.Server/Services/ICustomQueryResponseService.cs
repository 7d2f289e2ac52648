/*
 * Has the same shape as the activity-trail response service, but serves custom report queries and
 * their arguments.
 */
using System;
using System.Data;
using System.Threading;
using QualaZo.Plugins.AlprAnalysisReports.Server.Args;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services
{
    public interface ICustomQueryResponseService
    {
        void SendQueryResult(Guid pluginId, CustomReportQueryReceivedArgs args, DataTable datatable, bool wasSuccessful, CancellationToken token);
    }
}
