using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Genetec.Sdk;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using Xunit;

namespace QualaZo.Plugins.AlprAnalysisReports.Tests
{
    public class CohortReportTests
    {
        private const string Attributes = "<Attributes><VehicleColor>Red</VehicleColor><VehicleMake>Ford</VehicleMake><VehicleModel>Focus</VehicleModel></Attributes>";
        /// <summary>
        /// Asks for plates seen at least twice within 10 seconds of a read of AAA111. The reads
        /// below are placed in seconds after PluginHost.Start.
        /// </summary>
        private const string Filter = "{\"LicensePlate\":\"AAA111\",\"Occurrences\":2,\"TimeWindowInSecs\":10}";

        [Fact]
        public void PlatesSeenWithTheSearchedPlateOftenEnoughComeBackWithTheSearchedPlatesOwnReads()
        {
            using var host = new PluginHost();
            host.AddRead("AAA111", PluginHost.UnitA, 0);
            host.AddRead("bbb222", PluginHost.UnitA, 5, Attributes);
            host.AddRead("CCC333", PluginHost.UnitA, 8);
            // The "-" and NOPLATE reads fall inside both windows of the searched plate, yet the
            // expected rows leave them out.
            host.AddRead("-", PluginHost.UnitA, 2);
            host.AddRead("NOPLATE", PluginHost.UnitA, 3);
            host.AddRead("aaa111", PluginHost.UnitA, 3600);
            host.AddRead("BBB222", PluginHost.UnitA, 3590);
            host.AddRead("-", PluginHost.UnitA, 3601);
            host.AddRead("NOPLATE", PluginHost.UnitA, 3602);
            // CCC333 is on UnitB here, so only its UnitA read at 8 s counts and it stays below two
            // occurrences. DDD444 at 20 s lies outside the first window.
            host.AddRead("CCC333", PluginHost.UnitB, 3601);
            host.AddRead("DDD444", PluginHost.UnitA, 20);

            var (rows, completion) = host.RunCustomQuery(PluginGlobals.CohortReportTypeGuid, Filter);

            Assert.True(completion.Successful);
            var plates = rows.Rows.Cast<DataRow>().Select(row => ((string)row["LicensePlate"], (bool)row["IsSearchedPlate"])).ToList();
            // bbb222 and BBB222 count as one plate seen twice: once 5 s after the first sighting
            // and once 10 s before the 3600 s sighting. aaa111 is matched as the searched plate,
            // yet each row keeps its own read's casing, and the assertion also fixes the row
            // order.
            Assert.Equal(new[] { ("AAA111", true), ("bbb222", false), ("BBB222", false), ("aaa111", true) }, plates);
            var bRow = rows.Rows.Cast<DataRow>().First(row => (string)row["LicensePlate"] == "bbb222");
            // The VehicleModel attribute is expected in the VehicleType column.
            Assert.Equal(("Red", "Ford", "Focus"), ((string)bRow["VehicleColor"], (string)bRow["VehicleMake"], (string)bRow["VehicleType"]));
            Assert.Equal(PluginHost.Start.AddSeconds(5), (DateTime)bRow["ReadTimestamp"]);
            Assert.Equal(PluginHost.UnitA, (Guid)bRow["AlprUnit"]);
        }

        [Theory]
        [InlineData("{\"Occurrences\":2,\"TimeWindowInSecs\":10}")]
        [InlineData("{\"LicensePlate\":\"  \",\"Occurrences\":2}")]
        [InlineData("not json")]
        public void AFilterWithoutAPlateCompletesUnsuccessfullyWithNoRows(string filter)
        {
            using var host = new PluginHost();
            host.AddRead("AAA111", PluginHost.UnitA, 0);

            var (rows, completion) = host.RunCustomQuery(PluginGlobals.CohortReportTypeGuid, filter);

            Assert.False(completion.Successful);
            Assert.Equal(ReportError.Failed, completion.Error);
            Assert.Null(rows);
        }

        [Fact]
        public void ACancelledQueryCompletesUnsuccessfully()
        {
            using var host = new PluginHost();
            host.AddRead("AAA111", PluginHost.UnitA, 0);
            host.AddRead("BBB222", PluginHost.UnitA, 1);

            // The cancel is sent straight after the query is sent, before completion is awaited.
            var (rows, completion) = host.RunCustomQuery(PluginGlobals.CohortReportTypeGuid, Filter, cancel: true);

            Assert.False(completion.Successful);
            Assert.Equal(ReportError.Cancelled, completion.Error);
            Assert.Null(rows);
        }

        [Fact]
        public void WithNoDatabaseTheFailedActivityTrailInsertIsLoggedAndTheRowsStillComeBack()
        {
            // Console.Error is process-wide, so it is swapped for a synchronized writer that
            // captures the log, and the finally block puts the original back.
            var log = new StringWriter();
            var standardError = Console.Error;
            var writer = TextWriter.Synchronized(log);
            Console.SetError(writer);
            try
            {
                using var host = new PluginHost();
                host.AddRead("AAA111", PluginHost.UnitA, 0);
                host.AddRead("BBB222", PluginHost.UnitA, 1);
                host.AddRead("AAA111", PluginHost.UnitA, 3600);
                // BBB222 lies one second after both sightings of AAA111, which gives it two
                // occurrences, so all four reads come back.
                host.AddRead("BBB222", PluginHost.UnitA, 3601);

                var (rows, completion) = host.RunCustomQuery(PluginGlobals.CohortReportTypeGuid, Filter);

                Assert.True(completion.Successful);
                Assert.Equal(4, rows.Rows.Count);
                // The synchronized writer locks itself while writing, so the log is read under that lock.
                string Log() { lock (writer) { return log.ToString(); } }
                // The log is polled for up to 20 seconds rather than checked once, so a message
                // written after the completion event is still seen; on timeout the captured log
                // becomes the failure message.
                Assert.True(SpinWait.SpinUntil(() => Log().Contains("Could not insert the activity trail"), TimeSpan.FromSeconds(20)), Log());
            }
            finally
            {
                Console.SetError(standardError);
            }
        }
    }
}
