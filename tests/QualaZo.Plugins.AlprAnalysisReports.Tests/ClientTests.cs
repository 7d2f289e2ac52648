/*
 * Checks the client side of the two custom reports. The cohort and speed filter view models are
 * expected to reset on empty FilterData, validate their fields and write FilterData as JSON that
 * the server side reads. For the speed filter, that JSON is also run through PluginHost as a
 * custom query, and the computed speed is checked. The tile tests build tile content from a
 * dictionary of row fields, hand it to a tile view model whose EngineService wraps an Engine
 * holding the read, and expect the read's images in the content afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Genetec.Sdk;
using Genetec.Sdk.Diagnostics.Logging.Core;
using Genetec.Sdk.Workspace.Components.ContentBuilder;
using Newtonsoft.Json;
using QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Common.Enums;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using Xunit;

namespace QualaZo.Plugins.AlprAnalysisReports.Tests
{
    public class ClientTests
    {
        private static readonly LoggerWrapper Logger = new LoggerWrapper(Genetec.Sdk.Diagnostics.Logging.Core.Logger.CreateClassLogger(typeof(ClientTests)));

        /// <summary>
        /// Initializes the service with the given engine before returning it, so each view model
        /// below gets a service that is ready to use.
        /// </summary>
        private static EngineService CreateEngineService(Engine engine)
        {
            var engineService = new EngineService();
            engineService.Initialize(engine);
            return engineService;
        }

        [Fact]
        public void CohortFilterDataResetsValidatesAndIsTheDtoThatTheServerReads()
        {
            // A null FilterData is expected to give the defaults: an empty plate, 2 occurrences
            // and a 1-second window.
            var viewModel = new CohortReportFiltersViewModel(Logger) { FilterData = null };
            Assert.Equal((string.Empty, 2, 1), (viewModel.LicensePlate, viewModel.Occurrences, viewModel.TimeWindowInSecs));
            // An empty plate is expected to carry exactly one error, the required-plate message
            // from the resources.
            Assert.Equal(Resources.STE_LABEL_ERROR_LICENSEPLATEREQUIRED, viewModel.GetErrors(nameof(viewModel.LicensePlate)).Cast<string>().Single());

            // Valid JSON clears all errors. Reading FilterData back and deserializing it as
            // CohortReportFiltersDto yields the same three values, so the view model writes what
            // the DTO reads.
            viewModel.FilterData = "{\"LicensePlate\":\"AAA111\",\"Occurrences\":3,\"TimeWindowInSecs\":10}";
            Assert.False(viewModel.HasErrors);
            var dto = JsonConvert.DeserializeObject<CohortReportFiltersDto>(viewModel.FilterData);
            Assert.Equal(("AAA111", 3, 10), (dto.LicensePlate, dto.Occurrences, dto.TimeWindowInSecs));
        }

        [Fact]
        public void SpeedFilterDataListsTheUnitsAndRunsAsTheServersSpeedFilter()
        {
            // Disposed at the end of the test through the using declaration.
            using var host = new PluginHost();
            // Two reads of one plate at different units, giving the speed filter a pair to measure
            // between.
            host.AddRead("SPD001", PluginHost.UnitA, 0);
            host.AddRead("SPD001", PluginHost.UnitB, 1800);
            // An empty FilterData is expected to leave both unit ids empty, the distance at 1 and
            // the measurement metric.
            var viewModel = new SpeedReportFiltersViewModel(CreateEngineService(host.Engine), Logger) { FilterData = "" };
            // Both sides are sorted, so the check needs the same two units in LprUnits but not a
            // given order.
            Assert.Equal(new[] { PluginHost.UnitA, PluginHost.UnitB }.OrderBy(id => id), viewModel.LprUnits.Select(unit => unit.Guid).OrderBy(id => id));
            Assert.Equal((Guid.Empty, Guid.Empty, 1d, SpeedFilterMeasurementType.Metric), (viewModel.EntryLprUnitId, viewModel.ExitLprUnitId, viewModel.Distance, viewModel.MeasurementType));
            // The measurement choices are expected in this order, metric first, each with its
            // resource display name.
            Assert.Equal(
                new List<(SpeedFilterMeasurementType, string)> { (SpeedFilterMeasurementType.Metric, Resources.STE_LABEL_METRIC), (SpeedFilterMeasurementType.Imperial, Resources.STE_LABEL_IMPERIAL) },
                viewModel.Measurements.Select(measurement => (measurement.Value, measurement.DisplayName)).ToList());

            // Setting these four properties is expected to rewrite FilterData, which is then sent
            // as the custom query's filter.
            viewModel.EntryLprUnitId = PluginHost.UnitA;
            viewModel.ExitLprUnitId = PluginHost.UnitB;
            viewModel.Distance = 30;
            viewModel.MeasurementType = SpeedFilterMeasurementType.Imperial;
            var (rows, completion) = host.RunCustomQuery(PluginGlobals.SpeedReportTypeGuid, viewModel.FilterData);

            Assert.True(completion.Successful);
            // 30 miles over the 1800 between the two reads, taken as seconds (half an hour), gives
            // the expected 60 mph in imperial units.
            Assert.Equal("60 mph", rows.Rows[0]["AverageSpeed"]);
            // A new view model loaded from the produced FilterData must get back the same units,
            // distance and measurement, so the JSON round-trips.
            var reloaded = new SpeedReportFiltersViewModel(CreateEngineService(host.Engine), Logger) { FilterData = viewModel.FilterData };
            Assert.Equal((PluginHost.UnitA, PluginHost.UnitB, 30d, SpeedFilterMeasurementType.Imperial), (reloaded.EntryLprUnitId, reloaded.ExitLprUnitId, reloaded.Distance, reloaded.MeasurementType));
        }

        [Fact]
        public void ASpeedRowBecomesTileContentWhoseReadsAreFetchedWithFullImages()
        {
            var engine = new Engine();
            var unit1 = Guid.NewGuid();
            // The only read in the engine. Its images are not in the row fields below, so finding
            // them in the content later shows they were fetched by ReadId.
            var read1 = new PlateRead { ReadId = Guid.NewGuid(), Plate = "SPD001", UnitId = unit1, TimestampUtc = PluginHost.Start, PlateState = "QC", ContextImage = new byte[] { 1 }, PlateImage = new byte[] { 2 } };
            engine.AddRead(read1);
            // One speed report row. The second unit and read are new guids that the engine does
            // not hold, and ContextImage2 is supplied directly in the row.
            var fields = new Dictionary<string, object>
            {
                ["Type"] = PluginGlobals.SpeedReportTypeGuid,
                ["AlprUnit1"] = unit1,
                ["Read1Id"] = read1.ReadId,
                ["ReadTimestamp1"] = read1.TimestampUtc,
                ["AlprUnit2"] = Guid.NewGuid(),
                ["Read2Id"] = Guid.NewGuid(),
                ["ReadTimestamp2"] = read1.TimestampUtc.AddMinutes(6),
                ["LicensePlate"] = "SPD001",
                ["ContextImage2"] = new byte[] { 9 },
                ["AverageSpeed"] = "100 km/h",
                ["TotalTime"] = TimeSpan.FromMinutes(6),
            };

            // The builder is expected to return SpeedTileContent for a row whose Type is the speed
            // report guid.
            var content = (SpeedTileContent)new SpeedTileContentBuilder().BuildContent(new ContentBuilderContext(fields));
            var viewModel = new SpeedTileViewModel(CreateEngineService(engine), Logger);
            // Passes the content to the view model, which is expected to fill in the images of
            // read 1 from the engine.
            viewModel.UpdateContext(content);

            Assert.Same(content, viewModel.Model);
            Assert.Equal(new byte[] { 1 }, content.ContextImage1);
            Assert.Equal(new byte[] { 2 }, content.LprImage1);
            // The image that the row supplied is expected to stay as given.
            Assert.Equal(new byte[] { 9 }, content.ContextImage2);
            // ReadInfo joins the plate and the state with ", ", giving "SPD001, QC", and a
            // TotalTime of 6 minutes is expected as "00:06:00".
            Assert.Equal(("SPD001, QC", "100 km/h", "00:06:00"), (content.ReadInfo, content.AverageSpeed, content.TotalTime));
            // A row whose Type is the cohort guid is expected to give null from the speed builder.
            Assert.Null(new SpeedTileContentBuilder().BuildContent(new ContentBuilderContext(new Dictionary<string, object> { ["Type"] = PluginGlobals.CohortReportTypeGuid })));
        }

        [Fact]
        public void ACohortRowBecomesTileContentWhoseReadIsFetchedWithFullImages()
        {
            var engine = new Engine();
            // PlateState is empty here, so the expected ReadInfo below is the plate alone, unlike
            // the speed tile's "SPD001, QC".
            var read = new PlateRead { ReadId = Guid.NewGuid(), Plate = "AAA111", UnitId = Guid.NewGuid(), TimestampUtc = PluginHost.Start, PlateState = string.Empty, ContextImage = new byte[] { 3 }, PlateImage = new byte[] { 4 } };
            engine.AddRead(read);
            var fields = new Dictionary<string, object>
            {
                ["Type"] = PluginGlobals.CohortReportTypeGuid,
                ["ReadId"] = read.ReadId,
                ["AlprUnit"] = read.UnitId,
                ["ReadTimestamp"] = read.TimestampUtc,
                ["LicensePlate"] = "AAA111",
            };

            var content = (CohortTileContent)new CohortTileContentBuilder().BuildContent(new ContentBuilderContext(fields));
            var viewModel = new CohortTileViewModel(CreateEngineService(engine), Logger);
            // After this call, both images of the read are expected in the content, taken from the
            // engine's read.
            viewModel.UpdateContext(content);

            Assert.Equal(new byte[] { 3 }, content.ContextImage);
            Assert.Equal(new byte[] { 4 }, content.LprImage);
            Assert.Equal("AAA111", content.ReadInfo);
        }
    }
}
