/*
 * Leaves an activity trail in the plug-in's database for each report run (who ran which report
 * with which filter) and answers the platform's activity-trails query from those trails: the
 * trails created in the query's time range become ActivityTrailData, then the platform's activity
 * trail rows. Failures are logged and reported as unsuccessful, never thrown.
 */
using System.Data;
using Genetec.Sdk;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.ActivityTrails;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Data;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataConverters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers.DataTables;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.Persistence;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.ActivityTrails;

/// <summary>
/// Both methods catch every exception, log it and return false, so callers branch on the flag;
/// retrieval then also returns an empty table.
/// </summary>
public sealed class ActivityTrailsService : IActivityTrailsService
{
    private readonly ICommandService<ActivityTrail> _commandService;
    private readonly IQueryService<ActivityTrail> _queryService;
    private readonly IDataConverter<ActivityTrail> _dataConverter;
    /// <summary>
    /// Second step of retrieval: the data converter turns a stored ActivityTrail into
    /// ActivityTrailData, and this converter turns that into the platform's row type.
    /// </summary>
    private readonly IConverter<ActivityTrailData, SecurityCenterActivityTrail> _activityTrailConverter;
    private readonly LoggerWrapper _logger;

    public ActivityTrailsService(
        ICommandService<ActivityTrail> commandService,
        IQueryService<ActivityTrail> queryService,
        IDataConverter<ActivityTrail> dataConverter,
        IConverter<ActivityTrailData, SecurityCenterActivityTrail> activityTrailConverter,
        LoggerWrapper logger)
    {
        _commandService = commandService;
        _queryService = queryService;
        _dataConverter = dataConverter;
        _activityTrailConverter = activityTrailConverter;
        _logger = logger;
    }

    public async Task<bool> TryInsertAsync(CustomQueryWrapper customQuery)
    {
        try
        {
            // Only the cohort id is tested, so any other report id is titled as the time-and-speed
            // report.
            var reportName = customQuery.CustomReportId == PluginGlobals.CohortReportTypeGuid
                ? Resources.STE_TITLE_COHORT_REPORT
                : Resources.STE_TITLE_TIMEANDSPEED_REPORT;

            // Only the initiator and the description are set here; the filter data is embedded as
            // given, and the id that InsertAsync returns is not kept.
            await _commandService.InsertAsync(new ActivityTrail
            {
                InitiatorEntityId = customQuery.InitiatorId,
                InitiatorEntityName = customQuery.InitiatorName,
                Description = $"{reportName} run with the filter {customQuery.FilterData}",
            }).ConfigureAwait(false);

            return true;
        }
        catch (Exception ex)
        {
            _logger.TraceError(ex, "Could not insert the activity trail.");
            return false;
        }
    }

    public async Task<(bool Success, DataTable DataTable)> TryRetrieveAsync(ActivityTrailsQueryWrapper query, CancellationToken token)
    {
        try
        {
            // Both bounds are inclusive and both must hold, so a trail created exactly at the
            // start or the end of the range is kept.
            var predicatesAnd = new List<Predicate>
            {
                new(nameof(ActivityTrail.CreatedOn), Operator.Ge, query.DateTimeStart),
                new(nameof(ActivityTrail.CreatedOn), Operator.Le, query.DateTimeEnd),
            };
            var trails = await _queryService.GetListAsync((uint)query.MaximumResultCount, predicatesAnd).ConfigureAwait(false);

            // The token is checked once, after the load, which does not receive it; a cancelled
            // query answers with failure and an empty table instead of throwing.
            if (token.IsCancellationRequested)
            {
                return (false, new DataTable());
            }

            // A data converter result that is not ActivityTrailData throws an InvalidCastException
            // here, which the catch turns into a failed result; rows are boxed to object for the
            // table helper.
            var rows = trails
                .Select(trail => (object)_activityTrailConverter.Convert((ActivityTrailData)_dataConverter.ToData(trail)))
                .ToList();

            // Columns are derived from the platform's row type, not from the stored entity.
            return (true, DataTableHelper.CreateDataTable<SecurityCenterActivityTrail>(rows, DataTableHelper.BuildPropertiesNames(typeof(SecurityCenterActivityTrail))));
        }
        catch (Exception ex)
        {
            _logger.TraceError(ex, $"Could not retrieve the activity trails ({query.DateTimeStart} - {query.DateTimeEnd}).");
            return (false, new DataTable());
        }
    }
}
