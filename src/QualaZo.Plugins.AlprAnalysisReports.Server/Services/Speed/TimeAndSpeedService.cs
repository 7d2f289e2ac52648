/*
 * Runs a time-and-speed report from start to finish, in the cohort service's manner: it reads the
 * filter JSON (an entry and an exit unit are required), fetches the reads of both units over the
 * query's time range, turns them into models, pairs them into passages and shapes the passages
 * into a VehiclePassageData table. Every outcome is a success flag with a table, and the table is
 * empty on failure, cancellation or no data. Exceptions are logged rather than thrown.
 */
using System.Data;
using System.Diagnostics;
using Genetec.Sdk;
using Newtonsoft.Json;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers.DataTables;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.ActivityTrails;
using LightGuard = Light.GuardClauses.Check;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Speed;

/// <summary>
/// Holds no state between calls besides its injected services; each query works only on locals
/// inside TryRetrieveVehiclePassageDataAsync.
/// </summary>
public sealed class TimeAndSpeedService : ITimeAndSpeedService
{
    private readonly IEngineService _engineService;
    private readonly IVehiclePassageService _vehiclePassageService;
    private readonly IDataTableConverter<LprRead> _dataTableConverter;
    private readonly IActivityTrailsService _activityTrailsService;
    private readonly LoggerWrapper _logger;

    public TimeAndSpeedService(
        IEngineService engineService,
        IVehiclePassageService vehiclePassageService,
        IDataTableConverter<LprRead> dataTableConverter,
        IActivityTrailsService activityTrailsService,
        LoggerWrapper logger)
    {
        // MustNotBeNull throws at once on a null dependency and otherwise returns it, so a missing
        // service fails at construction rather than at the first query.
        _engineService = LightGuard.MustNotBeNull(engineService);
        _vehiclePassageService = LightGuard.MustNotBeNull(vehiclePassageService);
        _dataTableConverter = LightGuard.MustNotBeNull(dataTableConverter);
        _activityTrailsService = LightGuard.MustNotBeNull(activityTrailsService);
        _logger = LightGuard.MustNotBeNull(logger);
    }

    /// <inheritdoc cref="ITimeAndSpeedService"/>
    public async Task<(bool Success, DataTable DataTable)> TryRetrieveVehiclePassageDataAsync(CustomQueryWrapper customQuery, CancellationToken token)
    {
        // This check sits outside the try block, so a null query reaches the caller as an
        // exception instead of being logged and turned into a failure.
        LightGuard.MustNotBeNull(customQuery);

        try
        {
            // Malformed JSON throws a JsonException, which the first catch logs; a JSON null gives
            // a null filter, which the check below handles.
            var customFilter = JsonConvert.DeserializeObject<SpeedReportFiltersDto>(customQuery.FilterData);

            // both units are needed to find a passage
            if (customFilter is null || customFilter.EntryLprUnitId == Guid.Empty || customFilter.ExitLprUnitId == Guid.Empty)
            {
                // The query returns failure before any read is fetched and before the activity
                // trail is written.
                _logger.TraceWarning("Time and speed query cancelled as it is missing the entry or the exit LPR unit.");
                return (false, new DataTable());
            }

            // attempt to create activity trail, do not block query if this fails
            _ = Task.Run(async () =>
            {
                // The task is never awaited, so it runs alongside the read fetch, and its result
                // only decides whether an error is logged.
                if (!await _activityTrailsService.TryInsertAsync(customQuery))
                {
                    _logger.TraceError("Could not insert activity trail for TimeAndSpeedService");
                }
            });

            var stopwatch = Stopwatch.StartNew();
            // The token is not passed here: QueryTimeout bounds the fetch, and cancellation is
            // checked only after it returns. The range runs from DateTimeStart to DateTimeStart +
            // Timespan, so 08:00 with 2h asks for 08:00–10:00. Images are fetched because each
            // passage row carries both reads' context and plate thumbnails.
            var dtAllReadData = await _engineService.RetrieveReadDataAsync(
                    new List<Guid> { customFilter.EntryLprUnitId, customFilter.ExitLprUnitId },
                    customQuery.DateTimeStart,
                    customQuery.DateTimeStart.Add(customQuery.Timespan),
                    customQuery.QueryTimeout,
                    RetrieveImagesOptions.RetrieveImages)
                .ConfigureAwait(false);
            var totalElapsed = stopwatch.Elapsed;
            // Only minutes, seconds and milliseconds are printed, so a fetch of 1h02m03.004s logs
            // as 02:03:004.
            _logger.TracePerformance($"RetrieveReadDataAsync finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");

            // no reads found
            if (dtAllReadData is null)
            {
                // No reads is a success with an empty table, unlike cancellation or failure.
                return (true, new DataTable());
            }

            // A cancellation that arrives during the fetch discards the fetched reads here.
            if (token.IsCancellationRequested)
            {
                return (false, new DataTable());
            }

            var lprReads = _dataTableConverter.Convert(dtAllReadData);
            stopwatch.Restart();
            // If the token is already cancelled, Task.Run gives a cancelled task and the await
            // throws, which the cancellation catch handles. Once it has started, the search does
            // not watch the token, so the check below discards its result.
            var passages = await Task.Run(() => _vehiclePassageService.FindPassagesWithinCriteria(lprReads, customFilter), token).ConfigureAwait(false);
            totalElapsed = stopwatch.Elapsed;
            _logger.TracePerformance($"Find all passages finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");

            if (token.IsCancellationRequested)
            {
                return (false, new DataTable());
            }

            // The table's columns are built from VehiclePassageData's property names, and each
            // passage becomes a row.
            return (true, DataTableHelper.CreateDataTable<VehiclePassageData>(passages.Cast<object>().ToList(), DataTableHelper.BuildPropertiesNames(typeof(VehiclePassageData))));
        }
        catch (JsonException jsonEx)
        {
            _logger.TraceError(jsonEx, "Could not deserialize the custom filter (" + customQuery.FilterData + ")");
            return (false, new DataTable());
        }
        catch (Exception ex) when (ex is TaskCanceledException or OperationCanceledException)
        {
            // A cancellation thrown anywhere in the try block ends up here and gives the same
            // failure with an empty table as the explicit token checks.
            _logger.TraceError(ex, $"Report cancelled: vehicle passages ({customQuery.DateTimeStart} - {customQuery.Timespan:g}).");
            return (false, new DataTable());
        }
        catch (Exception ex)
        {
            // Any other exception, for example from the fetch or the conversion, is logged and
            // turned into a failure rather than rethrown.
            _logger.TraceError(ex, $"An unexpected error occurred while retrieving the vehicle passages ({customQuery.DateTimeStart} - {customQuery.Timespan:g}).");
            return (false, new DataTable());
        }
    }
}
