/*
 * Runs a cohort report from start to finish: it reads the filter JSON, fetches every read for the
 * chosen readers and time range, turns the reads into models, and searches around each read of the
 * searched plate for other plates. Each target read goes through the associations service, which
 * fills one dictionary shared across all targets. The consolidated reads are then shaped into a
 * ReadAssociation table. Every outcome is a success flag with a table, and the table is empty on
 * failure, cancellation or no data. Exceptions are logged rather than thrown to the caller.
 */
using System.Data;
using System.Diagnostics;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Common.Extensions;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataServices;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers.DataTables;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.ActivityTrails;
using Genetec.Sdk;
using Light.GuardClauses;
using Newtonsoft.Json;
using LightGuard = Light.GuardClauses.Check;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Cohort;

public sealed class CohortService : ICohortService
{
    private readonly IEngineService _engineService;
    private readonly ICohortAssociationsService _cohortAssociationsService;
    private readonly IDataTableConverter<LprRead> _dataTableConverter;
    private readonly IActivityTrailsService _activityTrailsService;
    private readonly LoggerWrapper _logger;

    public CohortService(
        IEngineService engineService,
        ICohortAssociationsService cohortAssociationsService, 
        IDataTableConverter<LprRead> dataTableConverter,
        IActivityTrailsService activityTrailsService,
        LoggerWrapper logger)
    {
        _engineService = LightGuard.MustNotBeNull(engineService);
        _cohortAssociationsService = LightGuard.MustNotBeNull(cohortAssociationsService);
        _dataTableConverter = LightGuard.MustNotBeNull(dataTableConverter);
        _activityTrailsService = LightGuard.MustNotBeNull(activityTrailsService);
        _logger = LightGuard.MustNotBeNull(logger);
    }

    /// <inheritdoc cref="ICohortService"/>
    public async Task<(bool Success, DataTable DataTable)> TryRetrieveAssociationsAsync(
        CustomQueryWrapper customQuery,
        CancellationToken token)
    {
        LightGuard.MustNotBeNull(customQuery);
        
        // Declared outside the try so the catch blocks can log the plate, and it stays null if
        // deserialization fails.
        CohortReportFiltersDto customFilter = null;
            
        try
        {
            // attempt to extract filters
            customFilter = JsonConvert.DeserializeObject<CohortReportFiltersDto>(customQuery.FilterData);
            
            // license plate cannot be empty
            if (string.IsNullOrWhiteSpace(customFilter?.LicensePlate))
            {
                _logger.TraceWarning("Cohort query cancelled as it is missing the license plate.");
                return (false, new DataTable());
            }

            // attempt to create activity trail, do not block query if this fails
            _ = Task.Run(async () =>
            {
                if (!await _activityTrailsService.TryInsertAsync(customQuery))
                {
                    _logger.TraceError("Could not insert activity trail for CohortService");
                }
            });
            
            // measure performance, retrieves the LPR reads
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            
            // QueryEntities holds the reader guids, and the end time is the start plus the
            // requested timespan.
            var lprUnitGuids = customQuery.QueryEntities.ToList();
            
            var dtAllReadData = await _engineService.RetrieveReadDataAsync(lprUnitGuids,
                    customQuery.DateTimeStart,
                    customQuery.DateTimeStart.Add(customQuery.Timespan),
                    customQuery.QueryTimeout,
                    (RetrieveImagesOptions)2)
                .ConfigureAwait(false);

            stopwatch.Stop();
            var totalElapsed = stopwatch.Elapsed;
            // Durations are logged as minutes:seconds:milliseconds, for example 00:02:045.
            _logger.TracePerformance($"RetrieveReadDataAsync finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");
            
            // no reads found
            if (dtAllReadData is null)
            {
                return (true, new DataTable());
            }

            // report cancelled
            if (token.IsCancellationRequested)
            {
                return (false, new DataTable());
            }
            
            // measure performance, convert the DataTable to list of models to convert
            stopwatch = new Stopwatch();
            stopwatch.Start();
            
            // Every index stored during the search refers to a position in this list, so the same
            // list must go to both FindLprReadAssociations and ConsolidateAssociations.
            var allLprReadsAsModels = _dataTableConverter.Convert(dtAllReadData);

            stopwatch.Stop();
            totalElapsed = stopwatch.Elapsed;
            _logger.TracePerformance($"DataTable converter finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");
            
            // get a collection of reads matching our license plate
            var targetsLprReadsList = allLprReadsAsModels
                .Where(read => read.LicensePlate.CompareInvariant(customFilter.LicensePlate));

            stopwatch = new Stopwatch();
            stopwatch.Start();
            
            // extract a filtered list of cohort reads that were read a few seconds before and after the target
            // read the same LP
            Dictionary<string, (int occurrence, IList<int> indexes)> associations = new();
            
            foreach (var targetLprRead in targetsLprReadsList)
            {
                // Checked before each target, so a cancel stops the search between targets and
                // returns a failed result.
                if (token.IsCancellationRequested)
                {
                    return (false, new DataTable());
                }

                // move long-running calls into a background thread for the main purpose of not blocking the
                // main thread to allow for future implementation of a cancellation mechanism
                await Task.Run(() =>
                {
                    _cohortAssociationsService.FindLprReadAssociations(
                        allLprReadsAsModels,
                        targetLprRead,
                        customFilter,
                        associations
                        );
                }, token);
            }
            
            stopwatch.Stop();
            totalElapsed = stopwatch.Elapsed;
            _logger.TracePerformance($"Find all associations finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");
            
            stopwatch = new Stopwatch();
            stopwatch.Start();
            
            // consolidates the associations that matches our search criteria (minimum occurrence)
            var readAssociationsList = _cohortAssociationsService.ConsolidateAssociations(associations, allLprReadsAsModels, customFilter.Occurrences);
            
            stopwatch.Stop();
            totalElapsed = stopwatch.Elapsed;
            _logger.TracePerformance($"Consolidate associations finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");

            // report cancelled
            if (token.IsCancellationRequested)
            {
                return (false, new DataTable());
            }
            
            stopwatch = new Stopwatch();
            stopwatch.Start();
            
            // The searched plate is passed along so that its own reads can be flagged in the
            // table.
            var dtAssociations = ConvertToDataTable(readAssociationsList, customFilter.LicensePlate);
            
            stopwatch.Stop();
            totalElapsed = stopwatch.Elapsed;
            _logger.TracePerformance($"ConvertToDataTable finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");
            
            // query returned successfully
            return (true, dtAssociations);
        }
        catch (JsonSerializationException jsonEx)
        {
            _logger.TraceError(jsonEx,"Could not deserialize the custom filter (" + customQuery.FilterData + ")");
            return (false, new DataTable());
        }
        catch (Exception ex) when (ex is TaskCanceledException or OperationCanceledException)
        {
            _logger.TraceError(
                ex,
                $"Report cancelled: cohort associations for {customFilter?.LicensePlate} ({customQuery.DateTimeStart} - {customQuery.Timespan:g})."
            );

            return (false, new DataTable());
        }
        catch (Exception ex)
        {
            _logger.TraceError(
                ex, 
                $"An unexpected error occurred while retrieving the cohort associations for {customFilter?.LicensePlate} ({customQuery.DateTimeStart} - {customQuery.Timespan:g}).");
            
            return (false, new DataTable());
        }
    }
    
    /// <summary>
    /// Builds a table with one row per read, in the order given, whose columns are the property
    /// names of ReadAssociation.
    /// </summary>
    private DataTable ConvertToDataTable(IList<LprRead> cohortList, string searchedLicensePlate)
    {
        // get the list of property names from ReadAssociation and create a DataTable containing only
        // properties that are present in ReadAssociation
        var propertiesNameList = DataTableHelper.BuildPropertiesNames(typeof(ReadAssociation));
        var listOfObjects = new List<object>();
        
        // all lprReads here are actual match with cohort criteria
        foreach (var lprRead in cohortList)
        {
            // extracts limited amount of xml data from the attribute xml raw data
            var (color, make, model) = ReadAttributesXmlHelper.ExtractVehicleAttributes(lprRead.AttributesXml);
            // True marks rows of the searched plate itself, which can appear because target reads
            // are also counted during the search.
            var isSearchedLicensePlate = lprRead.LicensePlate.CompareInvariant(searchedLicensePlate);
            
            var readModel = new ReadAssociation(
                lprRead.Id,
                lprRead.LprUnitId,
                lprRead.LicensePlate,
                lprRead.Timestamp,
                color,
                make,
                model,
                lprRead.ContextThumbnailImage,
                lprRead.PlateThumbnailImage,
                isSearchedLicensePlate
            );
            
            listOfObjects.Add(readModel);    
        }

        return DataTableHelper.CreateDataTable<ReadAssociation>(listOfObjects, propertiesNameList);
    }
}
