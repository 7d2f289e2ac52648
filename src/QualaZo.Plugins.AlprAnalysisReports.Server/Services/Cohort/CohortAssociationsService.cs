/*
 * Finds reads seen near each sighting of a searched plate, then keeps the plates seen often
 * enough. FindLprReadAssociations runs once per target read and adds to a dictionary the caller
 * owns. The dictionary is keyed by upper-cased plate and holds a count plus the positions of the
 * matching reads in the full read list. ConsolidateAssociations runs afterwards with that
 * dictionary and the same list, so the stored positions still point at the right reads.
 */
using System.Diagnostics;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Common.Extensions;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Globals;
using Light.GuardClauses;
using LightGuard = Light.GuardClauses.Check;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Cohort;

public sealed class CohortAssociationsService : ICohortAssociationsService
{
    private readonly LoggerWrapper _logger;

    public CohortAssociationsService(LoggerWrapper logger)
    {
        _logger = LightGuard.MustNotBeNull(logger);
    }

    public void FindLprReadAssociations(
        IList<LprRead> lprReads,
        LprRead targetLprRead,
        CohortReportFiltersDto customFilter,
        IDictionary<string, (int occurrence, IList<int> indexes)> occurrencePerLicensePlate)
    {
        LightGuard.MustNotBeNull(lprReads);
        LightGuard.MustNotBeNull(targetLprRead);
        LightGuard.MustNotBeNull(customFilter);
        LightGuard.MustNotBeNull(occurrencePerLicensePlate);

        var originTime = targetLprRead.Timestamp;
        
        // calculate a time window based on the origin time within the TimeWindowInSecs (-pre and -post)
        var minTime = originTime.AddSeconds(-customFilter.TimeWindowInSecs);
        var maxTime = originTime.AddSeconds(+customFilter.TimeWindowInSecs);
        
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        
        // find reads that are within the defined time window and a different license plate (filter out false positive)
        var potentialAssociationsList = lprReads
            .Where(read =>
                read.LprUnitId == targetLprRead.LprUnitId &&
                read.Timestamp >= minTime &&
                read.Timestamp <= maxTime &&
                !read.LicensePlate.Equals(AlprGlobals.NoPlate) &&
                !read.LicensePlate.CompareInvariant(AlprGlobals.LegacyNoPlate))
            .ToList();
        
        stopwatch.Stop();
        var totalElapsed = stopwatch.Elapsed;
        _logger.TracePerformance($"Filtering potential associations finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");

        if (potentialAssociationsList.Count == 1)
        {
            //if there's only one result in the collection, it means that the occurrence per license plate will always be 1, since it will always be the target lpr read
            return;
        }
            
        // calculate the total number of occurrences per license plate (and record each index of each match
        stopwatch.Restart();
        foreach (var potentialAssociation in potentialAssociationsList)
        {
            var upperInvariantLprAssociation = potentialAssociation.LicensePlate.ToUpperInvariant();

            // IndexOf scans the whole list, so the stored index refers to the first read in
            // lprReads that equals this one.
            var foundIndex = lprReads.IndexOf(potentialAssociation);
                    
            // Keys are upper-cased, so plates that differ only in case share one entry: abc123 and
            // ABC123 both count under ABC123.
            if (occurrencePerLicensePlate.TryGetValue(upperInvariantLprAssociation, out var value))
            {
                // A read inside the windows of two target reads is counted once.
                if (value.indexes.Contains(foundIndex))
                {
                    continue;
                }

                // The tuple is a copy, so the new count only takes effect when it is written back
                // below, while the index list is a shared reference and changes in place.
                ++value.occurrence;

                value.indexes.Add(foundIndex);

                occurrencePerLicensePlate[upperInvariantLprAssociation] = value;
            }
            else
            {
                occurrencePerLicensePlate.Add(
                    upperInvariantLprAssociation,
                    (1, new List<int> { foundIndex })
                    );
            }
        }
        stopwatch.Stop();
        totalElapsed = stopwatch.Elapsed;
        _logger.TracePerformance($"Updating occurrences dictionary finished in {totalElapsed.Minutes:00}:{totalElapsed.Seconds:00}:{totalElapsed.Milliseconds:000}");
    }
    
    public IList<LprRead> ConsolidateAssociations(IDictionary<string, (int occurrence, IList<int> indexes)> occurrencePerLicensePlate, IList<LprRead> lprReads, int minOccurrences)
    {
        Check.MustNotBeNull(occurrencePerLicensePlate);
        Check.MustNotBeNull(lprReads);
        Check.MustNotBeNull(occurrencePerLicensePlate, message: "The occurrence per license plate dictionary is not initialized, the search was never called.");

        var indexes = new List<int>();
        
        foreach (var value in occurrencePerLicensePlate.Values)
        {
            var (occurrence, readIndexes) = value;

            if (occurrence < minOccurrences)
            {
                continue;
            }
            
            indexes.AddRange(readIndexes);
        }

        // Sorting returns the reads in their lprReads order. For example, with minOccurrences 2,
        // plate A at 3 with indexes 7, 2, 9 and plate B at 1 with index 4 gives indexes 2, 7, 9
        // and those three reads.
        indexes.Sort();

        return indexes.Select(associationsIndex => lprReads[associationsIndex]).ToList();
    }
}
