/*
 * Gives two entry points for activity-trail report queries: one for when a query arrives and one
 * for when it is cancelled.
 */
using QualaZo.Plugins.AlprAnalysisReports.Server.Args;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Handlers
{
    public interface IActivityTrailsQueryHandler
    {
        void ProcessQueryReceived(ActivityTrailsReportQueryReceivedArgs args);
        void ProcessQueryCancelled(ActivityTrailsReportQueryCancelledArgs args);
    }
}
