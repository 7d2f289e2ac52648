/*
 * Checks individual server and client rules directly, without the engine. The rules covered are
 * vehicle attribute extraction from read XML, the cohort association window and occurrence count,
 * conversion of database rows holding DBNull, and the pairing of entry and exit reads into a speed
 * passage. Read builds a read from a plate, a unit and a time in seconds after PluginHost.Start.
 * The cohort tests fill one occurrences dictionary through FindLprReadAssociations and then pass
 * it to ConsolidateAssociations with a minimum count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.Speed;
using Xunit;

namespace QualaZo.Plugins.AlprAnalysisReports.Tests
{
    public class ReportRulesTests
    {
        private static readonly Guid Entry = Guid.NewGuid();
        private static readonly Guid Exit = Guid.NewGuid();
        /// <summary>
        /// A single instance is shared by all tests, and each test passes in its own occurrences
        /// dictionary.
        /// </summary>
        private static readonly CohortAssociationsService Associations = new CohortAssociationsService(new LoggerWrapper(Genetec.Sdk.Diagnostics.Logging.Core.Logger.CreateClassLogger(typeof(ReportRulesTests))));

        private static LprRead Read(string plate, Guid unit, double seconds) =>
            new LprRead { Id = Guid.NewGuid(), LicensePlate = plate, LprUnitId = unit, Timestamp = PluginHost.Start.AddSeconds(seconds) };

        /// <summary>
        /// Values are trimmed, so " Red " gives Red, and the elements are found under either a
        /// Vehicle or an Attributes parent. An empty element gives null. Empty, null or unclosed
        /// XML gives three nulls rather than an error.
        /// </summary>
        [Theory]
        [InlineData("<Read><Vehicle><VehicleColor> Red </VehicleColor><VehicleMake>Ford</VehicleMake><VehicleModel>Focus</VehicleModel></Vehicle></Read>", "Red", "Ford", "Focus")]
        [InlineData("<Attributes><VehicleMake>Ford</VehicleMake><VehicleModel /></Attributes>", null, "Ford", null)]
        [InlineData("", null, null, null)]
        [InlineData(null, null, null, null)]
        [InlineData("<Attributes><VehicleColor>Red", null, null, null)]
        public void VehicleAttributesAreReadFromTheAttributesXml(string xml, string color, string make, string model)
        {
            Assert.Equal((color, make, model), ReadAttributesXmlHelper.ExtractVehicleAttributes(xml));
        }

        [Fact]
        public void CohortWindowIncludesItsBoundsOnTheTargetsUnitOnly()
        {
            var target = Read("AAA111", Entry, 100);
            // With the target at 100 s and a 10 s window, BEFORE and AFTER sit exactly on the
            // bounds and TOOEARLY and TOOLATE sit just outside. OTHERUNIT has the right time but
            // is on another unit.
            var reads = new List<LprRead>
            {
                target,
                Read("BEFORE", Entry, 90),
                Read("AFTER", Entry, 110),
                Read("TOOEARLY", Entry, 89.9),
                Read("TOOLATE", Entry, 110.1),
                Read("OTHERUNIT", Exit, 100),
            };
            var occurrences = new Dictionary<string, (int occurrence, IList<int> indexes)>();

            Associations.FindLprReadAssociations(reads, target, new CohortReportFiltersDto("AAA111", 1, 10), occurrences);

            // After one sighting every kept read has a count of one, the target's own read
            // included. A minimum of 1 therefore returns them and a minimum of 2 returns none.
            Assert.Equal(new[] { "AAA111", "BEFORE", "AFTER" }, Associations.ConsolidateAssociations(occurrences, reads, 1).Select(read => read.LicensePlate));
            Assert.Empty(Associations.ConsolidateAssociations(occurrences, reads, 2));
        }

        [Fact]
        public void AReadInTheWindowsOfTwoSightingsIsCountedOnce()
        {
            // The two AAA111 reads are 6 s apart, so each lies in the other's window. BETWEEN at
            // 103 s lies within 10 s of both.
            var reads = new List<LprRead> { Read("AAA111", Entry, 100), Read("BETWEEN", Entry, 103), Read("AAA111", Entry, 106) };
            var occurrences = new Dictionary<string, (int occurrence, IList<int> indexes)>();

            Associations.FindLprReadAssociations(reads, reads[0], new CohortReportFiltersDto("AAA111", 2, 10), occurrences);
            Associations.FindLprReadAssociations(reads, reads[2], new CohortReportFiltersDto("AAA111", 2, 10), occurrences);

            // BETWEEN is expected to be dropped at a minimum of 2, so a read found from two
            // sightings is counted once. The two AAA111 reads remain.
            Assert.Equal(new[] { reads[0], reads[2] }, Associations.ConsolidateAssociations(occurrences, reads, 2));
        }

        [Fact]
        public void ADatabaseNullInAReadRowLeavesItsValueEmpty()
        {
            var table = new DataTable();
            table.Columns.Add("Plate", typeof(string));
            table.Columns.Add("PlateState", typeof(string));
            table.Columns.Add("LprThumbnailImage", typeof(byte[]));
            table.Columns.Add("LprImage", typeof(byte[]));
            table.Columns.Add("ContextImage", typeof(byte[]));
            // Every column except Plate holds DBNull.
            table.Rows.Add("AAA111", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);

            var read = new DataTableConverter<LprRead>().Convert(table).Single();

            Assert.Equal(("AAA111", null, null), (read.LicensePlate, read.PlateState, read.PlateThumbnailImage));
            // The converter maps Plate to LicensePlate and turns DBNull into null. The
            // ReadDataHelper getters likewise return null for this table's DBNull images and
            // state.
            Assert.Equal((null, null, null), (ReadDataHelper.GetLprImage(table), ReadDataHelper.GetContextImage(table), ReadDataHelper.GetPlateState(table)));
        }

        [Fact]
        public void APassagePairsTheLatestEntryReadWithTheNextLaterExitRead()
        {
            var reads = new List<LprRead>
            {
                Read("SPD001", Entry, 0),
                Read("SPD001", Entry, 60),
                Read("SPD001", Exit, 180),
                Read("SPD001", Exit, 240),
                Read("SPD002", Entry, 0),
                Read("SPD002", Exit, 0),
                Read("NOPLATE", Entry, 0),
                Read("noplate", Exit, 60),
            };
            // No MeasurementType is set, and the expected speed is in km/h.
            var filter = new SpeedReportFiltersDto { EntryLprUnitId = Entry, ExitLprUnitId = Exit, Distance = 2 };

            var passage = new VehiclePassageService().FindPassagesWithinCriteria(reads, filter).Single();

            // The later entry read, at 60 s, pairs with the first exit read after it, at 180 s,
            // giving 120 s; 2 over 2/60 of an hour is 60. SPD002's exit at the same instant as its
            // entry gives no passage, and neither does the NOPLATE pair.
            Assert.Equal((reads[1].Id, reads[2].Id, TimeSpan.FromMinutes(2), "60 km/h"), (passage.Read1Id, passage.Read2Id, passage.TotalTime, passage.AverageSpeed));
        }
    }
}
