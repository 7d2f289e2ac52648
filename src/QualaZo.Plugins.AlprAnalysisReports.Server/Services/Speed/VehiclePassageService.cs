/*
 * Pairs each plate's reads into passages: a read at the entry unit and the next read of that
 * plate at the exit unit after it make one passage, and the latest entry read before an exit read
 * is the one paired. Plates are compared ignoring case; '-' and 'NOPLATE' are skipped. The average
 * speed is the filter's distance over the passage's time, in km/h or mph.
 */
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Common.Enums;
using QualaZo.Plugins.AlprAnalysisReports.Common.Extensions;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Server.Helpers;
using LightGuard = Light.GuardClauses.Check;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Speed;

public sealed class VehiclePassageService : IVehiclePassageService
{
    /// <summary>
    /// Both arguments must be non-null. Reads from units other than the entry and exit units match
    /// neither branch and are ignored. Example: one plate read at entry 08:00, entry 08:05, exit
    /// 08:20 and exit 08:30 gives one passage, 08:05→08:20; the 08:30 exit has no entry left and is
    /// dropped.
    /// </summary>
    public IList<VehiclePassageData> FindPassagesWithinCriteria(IList<LprRead> lprReads, SpeedReportFiltersDto customFilter)
    {
        LightGuard.MustNotBeNull(lprReads);
        LightGuard.MustNotBeNull(customFilter);

        var passages = new List<VehiclePassageData>();
        // Grouping ignores case, so "abc123" and "ABC123" can pair; the passage keeps the entry
        // read's spelling.
        var readsPerPlate = lprReads
            .Where(read => !read.LicensePlate.CompareInvariant(AlprGlobals.NoPlate) && !read.LicensePlate.CompareInvariant(AlprGlobals.LegacyNoPlate))
            .GroupBy(read => read.LicensePlate, StringComparer.InvariantCultureIgnoreCase);

        foreach (var plateReads in readsPerPlate)
        {
            LprRead entryRead = null;
            // OrderBy is stable, so reads with equal timestamps keep their input order.
            foreach (var read in plateReads.OrderBy(read => read.Timestamp))
            {
                // The strict > means an exit read at the same instant as the entry read never
                // pairs, which also keeps the passage time above zero. When the entry and exit
                // units are the same, consecutive reads at that unit pair up.
                if (entryRead != null && read.LprUnitId == customFilter.ExitLprUnitId && read.Timestamp > entryRead.Timestamp)
                {
                    passages.Add(CreatePassage(entryRead, read, customFilter));
                    // Clearing the entry read means each entry read makes at most one passage.
                    entryRead = null;
                }
                else if (read.LprUnitId == customFilter.EntryLprUnitId)
                {
                    // A later entry read replaces an earlier one, so the latest entry before the
                    // exit is paired.
                    entryRead = read;
                }
            }
        }

        return passages;
    }

    private static VehiclePassageData CreatePassage(LprRead entryRead, LprRead exitRead, SpeedReportFiltersDto customFilter)
    {
        // This is always positive, so the speed division never divides by zero.
        var totalTime = exitRead.Timestamp - entryRead.Timestamp;
        var (entryColor, entryMake, entryModel) = ReadAttributesXmlHelper.ExtractVehicleAttributes(entryRead.AttributesXml);
        var (exitColor, exitMake, exitModel) = ReadAttributesXmlHelper.ExtractVehicleAttributes(exitRead.AttributesXml);
        // Any value other than Imperial gives km/h. Distance is not converted, only divided by the
        // time: 10 over 6 minutes (0.1 h) prints "100 km/h", and 10 over 0.3 h prints "33.33".
        var speedUnit = customFilter.MeasurementType == SpeedFilterMeasurementType.Imperial ? "mph" : "km/h";

        // For vehicle attributes the entry read's value is used, and the exit read's value only
        // fills one that is null.
        return new VehiclePassageData
        {
            AlprUnit1 = entryRead.LprUnitId,
            AlprUnit2 = exitRead.LprUnitId,
            Read1Id = entryRead.Id,
            Read2Id = exitRead.Id,
            LicensePlate = entryRead.LicensePlate,
            ReadTimestamp1 = entryRead.Timestamp,
            ReadTimestamp2 = exitRead.Timestamp,
            ContextImage1 = entryRead.ContextThumbnailImage,
            ContextImage2 = exitRead.ContextThumbnailImage,
            PlateImage1 = entryRead.PlateThumbnailImage,
            PlateImage2 = exitRead.PlateThumbnailImage,
            VehicleType = entryModel ?? exitModel,
            VehicleMake = entryMake ?? exitMake,
            VehicleColor = entryColor ?? exitColor,
            AverageSpeed = $"{customFilter.Distance / totalTime.TotalHours:0.##} {speedUnit}",
            TotalTime = totalTime,
        };
    }
}
