/*
 * Answers the platform's activity-trail queries from the trails that the plug-in's reports left.
 */
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Args;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.ActivityTrails;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Handlers;

/// <summary>
/// Each query's work runs through the base class under its message id, so a cancellation with the
/// same id reaches the token that the retrieval and the send receive.
/// </summary>
public sealed class ActivityTrailsQueryHandler : QueryHandler, IActivityTrailsQueryHandler
{
    private readonly Guid _pluginGuid;
    private readonly IActivityTrailsService _activityTrailsService;
    private readonly IActivityTrailsQueryResponseService _responseService;

    public ActivityTrailsQueryHandler(
        Guid pluginGuid,
        IActivityTrailsService activityTrailsService,
        IActivityTrailsQueryResponseService responseService,
        LoggerWrapper logger)
        : base(logger)
    {
        _pluginGuid = pluginGuid;
        _activityTrailsService = activityTrailsService;
        _responseService = responseService;
    }

    public void ProcessQueryReceived(ActivityTrailsReportQueryReceivedArgs args)
    {
        Run(args.MessageId, async token =>
        {
            // The service reports failure as a false flag and an empty table rather than throwing,
            // so a result is sent either way.
            var (success, dataTable) = await _activityTrailsService.TryRetrieveAsync(args.ActivityTrailsQuery, token).ConfigureAwait(false);
            _responseService.SendQueryResult(_pluginGuid, args, dataTable, success, token);
        });
    }

    /// <summary>
    /// An id that is unknown or already finished is ignored, since the base class drops each token
    /// when its work ends.
    /// </summary>
    public void ProcessQueryCancelled(ActivityTrailsReportQueryCancelledArgs args) => Cancel(args.MessageId);
}
