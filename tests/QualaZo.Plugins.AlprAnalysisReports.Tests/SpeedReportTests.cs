/*
 * Runs the speed custom report end to end through PluginHost, with UnitA as the entry unit and
 * UnitB as the exit unit. The first test expects one row for each plate read on the entry unit and
 * later on the exit unit, carrying the total time and the average speed with the chosen system's
 * unit label. The second test expects a filter without unit ids to fail with no rows.
 */
using System;
using System.Data;
using System.Linq;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using Xunit;

namespace QualaZo.Plugins.AlprAnalysisReports.Tests
{
    public class SpeedReportTests
    {
        /// <summary>
        /// The filter names UnitA as entry and UnitB as exit, with the distance and measurement
        /// type as given.
        /// </summary>
        private static string Filter(double distance, string measurement) =>
            $"{{\"EntryLprUnitId\":\"{PluginHost.UnitA}\",\"ExitLprUnitId\":\"{PluginHost.UnitB}\",\"Distance\":{distance},\"MeasurementType\":\"{measurement}\"}}";

        [Theory]
        [InlineData("Metric", "km/h")]
        [InlineData("Imperial", "mph")]
        public void PassagesFromEntryToExitComeBackWithTotalTimeAndAverageSpeed(string measurement, string unit)
        {
            using var host = new PluginHost();
            host.AddRead("SPD001", PluginHost.UnitA, 0, "<Attributes><VehicleColor>Black</VehicleColor></Attributes>");
            host.AddRead("spd001", PluginHost.UnitB, 360, "<Attributes><VehicleMake>Tesla</VehicleMake></Attributes>");
            host.AddRead("SPD002", PluginHost.UnitA, 60);
            host.AddRead("SPD002", PluginHost.UnitB, 540);
            // SPD003 has no exit read and SPD004 reaches the exit before the entry, so neither is
            // expected. The "-" reads are left out as well.
            host.AddRead("SPD003", PluginHost.UnitA, 120);
            host.AddRead("SPD004", PluginHost.UnitB, 180);
            host.AddRead("SPD004", PluginHost.UnitA, 240);
            host.AddRead("-", PluginHost.UnitA, 10);
            host.AddRead("-", PluginHost.UnitB, 70);

            var (rows, completion) = host.RunCustomQuery(PluginGlobals.SpeedReportTypeGuid, Filter(10, measurement));

            Assert.True(completion.Successful);
            var passages = rows.Rows.Cast<DataRow>()
                .Select(row => ((string)row["LicensePlate"], (TimeSpan)row["TotalTime"], (string)row["AverageSpeed"]))
                .OrderBy(passage => passage.Item1)
                .ToList();
            // 10 over 6 minutes is 100 per hour, and over 8 minutes it is 75. The figure is the
            // same in both systems; only the label changes. spd001 is matched to SPD001, and the
            // row keeps the entry read's casing.
            Assert.Equal(new[] { ("SPD001", TimeSpan.FromMinutes(6), $"100 {unit}"), ("SPD002", TimeSpan.FromMinutes(8), $"75 {unit}") }, passages);
            var first = rows.Rows.Cast<DataRow>().Single(row => (string)row["LicensePlate"] == "SPD001");
            Assert.Equal((PluginHost.UnitA, PluginHost.UnitB), ((Guid)first["AlprUnit1"], (Guid)first["AlprUnit2"]));
            // Color comes from the entry read's XML and make from the exit read's, so a row merges
            // the attributes of both reads.
            Assert.Equal(("Black", "Tesla"), ((string)first["VehicleColor"], (string)first["VehicleMake"]));
        }

        [Fact]
        public void AFilterWithoutUnitsCompletesUnsuccessfully()
        {
            using var host = new PluginHost();
            host.AddRead("SPD001", PluginHost.UnitA, 0);
            host.AddRead("SPD001", PluginHost.UnitB, 360);

            // The filter has a distance and a measurement type but neither EntryLprUnitId nor
            // ExitLprUnitId.
            var (rows, completion) = host.RunCustomQuery(PluginGlobals.SpeedReportTypeGuid, "{\"Distance\":10,\"MeasurementType\":\"Metric\"}");

            Assert.False(completion.Successful);
            Assert.Null(rows);
        }
    }
}
