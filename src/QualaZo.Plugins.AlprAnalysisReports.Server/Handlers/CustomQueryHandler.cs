/*
 * Answers the plug-in's custom report queries: the cohort report type goes to the cohort service,
 * the speed report type to the time-and-speed service, and the outcome to the response service.
 */
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Server.Args;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.Speed;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Handlers;

/// <summary>
/// The plug-in hands this handler only custom queries of the cohort or speed type; each runs under
/// its message id so that a cancel for that id reaches the token used below.
/// </summary>
public sealed class CustomQueryHandler : QueryHandler, ICustomQueryHandler
{
    private readonly Guid _pluginGuid;
    private readonly ICohortService _cohortService;
    private readonly ITimeAndSpeedService _timeAndSpeedService;
    private readonly ICustomQueryResponseService _responseService;

    public CustomQueryHandler(
        Guid pluginGuid,
        ICohortService cohortService,
        ITimeAndSpeedService timeAndSpeedService,
        ICustomQueryResponseService responseService,
        LoggerWrapper logger)
        : base(logger)
    {
        _pluginGuid = pluginGuid;
        _cohortService = cohortService;
        _timeAndSpeedService = timeAndSpeedService;
        _responseService = responseService;
    }

    public void ProcessQueryReceived(CustomReportQueryReceivedArgs args)
    {
        Run(args.MessageId, async token =>
        {
            // Only the cohort id is tested: every other id, the speed type included, goes to the
            // time-and-speed service.
            var (success, dataTable) = args.CustomQuery.CustomReportId == PluginGlobals.CohortReportTypeGuid
                ? await _cohortService.TryRetrieveAssociationsAsync(args.CustomQuery, token).ConfigureAwait(false)
                : await _timeAndSpeedService.TryRetrieveVehiclePassageDataAsync(args.CustomQuery, token).ConfigureAwait(false);

            // The result is sent with the success flag whatever the outcome, so a failed report
            // still gets a reply; an exception thrown here is only logged by the base class.
            _responseService.SendQueryResult(_pluginGuid, args, dataTable, success, token);
        });
    }

    /// <summary>
    /// Cancelling only signals the token; it does not wait for the running work to stop.
    /// </summary>
    public void ProcessQueryCancelled(CustomReportQueryCancelledArgs args) => Cancel(args.MessageId);
}
