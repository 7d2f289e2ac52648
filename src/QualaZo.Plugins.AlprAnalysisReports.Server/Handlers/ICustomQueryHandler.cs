using QualaZo.Plugins.AlprAnalysisReports.Server.Args;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Handlers
{
    /// <summary>
    /// Handle custom query report received or cancelled.
    /// </summary>
    public interface ICustomQueryHandler
    {
        /// <summary>
        /// Occurs when a custom query has been received by the plugin and will need to be handled.
        /// </summary>
        void ProcessQueryReceived(CustomReportQueryReceivedArgs args);

        /// <summary>
        /// Occurs when a custom query cancellation request has been received by the plugin.
        /// </summary>
        void ProcessQueryCancelled(CustomReportQueryCancelledArgs args);
    }
}
