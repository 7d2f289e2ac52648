/*
 * Test helper that plays the platform's part: a stand-in engine with LPR units and reads, the real
 * server plug-in loaded on it with an unreachable database, and one query sent and awaited.
 */
using System;
using System.Data;
using System.Threading;
using Genetec.Sdk;
using Genetec.Sdk.Entities;
using Genetec.Sdk.Plugin;
using Genetec.Sdk.Queries;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QualaZo.Plugins.AlprAnalysisReports.Tests
{
    /// <summary>
    /// Tests in this assembly run one at a time, as set by the attribute above, because one test
    /// replaces the process-wide Console.Error.
    /// </summary>
    public sealed class PluginHost : IDisposable
    {
        /// <summary>
        /// The unit ids are new for each test process but shared by every host, so filters built
        /// from them in other tests match the LprUnit entities that each host registers.
        /// </summary>
        public static readonly Guid UnitA = Guid.NewGuid();
        public static readonly Guid UnitB = Guid.NewGuid();
        /// <summary>
        /// A fixed UTC origin. Every read timestamp is an offset from it, and the one-day time
        /// range in Run starts here.
        /// </summary>
        public static readonly DateTime Start = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The plugin and Engine are both created by field initializers before the constructor body
        /// runs, so Engine is ready when the units are added.
        /// </summary>
        private readonly AlprAnalysisReportsPlugin _plugin = new AlprAnalysisReportsPlugin();

        public PluginHost()
        {
            Engine.AddEntity(new LprUnit(UnitA, "A"));
            Engine.AddEntity(new LprUnit(UnitB, "B"));
            // After initialization, the plugin's database manager is given a local connection
            // string with a one-second connect timeout, so database work fails quickly.
            _plugin.Initialize(Engine, Guid.NewGuid());
            ((IPluginDatabaseSupport)_plugin).DatabaseManager.SetDatabaseInformation(
                new DatabaseConfiguration("Data Source=localhost,1;Initial Catalog=AlprTests;Integrated Security=True;Connect Timeout=1"));
        }

        public Engine Engine { get; } = new Engine();

        /// <summary>
        /// secondsAfterStart may be fractional, and attributesXml stays null unless given. Each
        /// read gets a fresh id.
        /// </summary>
        public void AddRead(string plate, Guid unit, double secondsAfterStart, string attributesXml = null)
        {
            Engine.AddRead(new PlateRead
            {
                ReadId = Guid.NewGuid(),
                Plate = plate,
                UnitId = unit,
                TimestampUtc = Start.AddSeconds(secondsAfterStart),
                AttributesXml = attributesXml,
            });
        }

        /// <summary>
        /// Builds a Custom report query for the given report id over both units. filterData is
        /// passed through as is, so malformed filters reach the plugin.
        /// </summary>
        public (DataTable Rows, QueryCompletionReceivedEventArgs Completion) RunCustomQuery(Guid reportType, string filterData, bool cancel = false)
        {
            var query = (CustomQuery)Engine.ReportManager.CreateReportQuery(ReportType.Custom);
            query.CustomReportId = reportType;
            query.FilterData = filterData;
            query.QueryEntities.Add(UnitA);
            query.QueryEntities.Add(UnitB);
            return Run(query, cancel);
        }

        public (DataTable Rows, QueryCompletionReceivedEventArgs Completion) Run(ReportQuery query, bool cancel = false)
        {
            // One day from Start covers every offset the tests use, which are at most a few
            // thousand seconds.
            query.TimeRange.SetTimeRange(Start, TimeSpan.FromDays(1));
            DataTable rows = null;
            QueryCompletionReceivedEventArgs completion = null;
            var completed = new ManualResetEventSlim();
            // Both handlers are attached before SendQuery, so an early completion is not missed.
            // rows stays null when no results event is raised, and the failing-query tests rely on
            // this.
            Engine.ReportManager.QueryResultsReceived += (_, e) => rows = e.Results.Data;
            Engine.ReportManager.QueryCompletionReceived += (_, e) =>
            {
                completion = e;
                completed.Set();
            };

            var messageId = Engine.ReportManager.SendQuery(query, Guid.NewGuid());
            if (cancel)
            {
                Engine.ReportManager.CancelQuery(messageId, query);
            }

            // Waits up to 30 seconds for completion; a timeout fails the test rather than
            // returning a null completion.
            Assert.True(completed.Wait(TimeSpan.FromSeconds(30)), "The query was not completed.");
            return (rows, completion);
        }

        /// <summary>
        /// Only the plugin is disposed; the engine is left as is.
        /// </summary>
        public void Dispose() => _plugin.Dispose();
    }
}
