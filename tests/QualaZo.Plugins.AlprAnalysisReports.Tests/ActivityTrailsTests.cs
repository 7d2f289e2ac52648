/*
 * Checks the plug-in's activity-trail path against an in-memory store. A report run, given as a
 * CustomQuery, is expected to be saved by ActivityTrailsService as one ActivityTrail, and an
 * ActivityTrailsQuery is expected to come back as activity-trail rows. TrailStore acts as both the
 * command service and the query service. It keeps what was inserted, records the result limit and
 * AND predicates of its last read, and throws from InsertAsync and GetListAsync when Fails is set,
 * which drives the false and failed results. The other tests tie the database creation script to
 * the columns that the converter and the insert clause produce, and check that SqlQueryHelper and
 * DataTableHelper put predicate values and nullable properties into database form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Genetec.Sdk;
using Genetec.Sdk.Queries;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.ActivityTrails;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Data;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Database;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataConverters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers.DataTables;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.ActivityTrails;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.Persistence;
using Xunit;

namespace QualaZo.Plugins.AlprAnalysisReports.Tests
{
    public class ActivityTrailsTests
    {
        /// <summary>
        /// Shared by every service that CreateService builds, so all tests in the class log through
        /// one class logger.
        /// </summary>
        private static readonly LoggerWrapper Logger = new LoggerWrapper(Genetec.Sdk.Diagnostics.Logging.Core.Logger.CreateClassLogger(typeof(ActivityTrailsTests)));

        /// <summary>
        /// Runs the service twice over the same query. With a working store, it expects exactly one
        /// inserted trail that carries the query's initiator and a description naming the report
        /// and holding the raw filter. With a failing store, it expects TryInsertAsync to answer
        /// false instead of letting the store's exception escape.
        /// </summary>
        [Fact]
        public async Task AReportRunIsStoredWithItsInitiatorReportAndFilter()
        {
            var store = new TrailStore();
            // FilterData is plain JSON text; the test expects it to appear unchanged inside the
            // stored description.
            var query = new CustomQuery { CustomReportId = PluginGlobals.SpeedReportTypeGuid, FilterData = "{\"Distance\":3}", InitiatorId = Guid.NewGuid(), InitiatorName = "operator" };

            Assert.True(await CreateService(store).TryInsertAsync(new CustomQueryWrapper(query)));

            var trail = store.Inserted.Single();
            // Both initiator fields are compared as one tuple, so a mismatch in either fails the
            // same assert.
            Assert.Equal((query.InitiatorId, "operator"), (trail.InitiatorEntityId, trail.InitiatorEntityName));
            Assert.Contains("Time and speed report", trail.Description);
            Assert.Contains(query.FilterData, trail.Description);
            // A new store with Fails set makes InsertAsync throw InvalidOperationException; the
            // expected false shows that TryInsertAsync turns that exception into a result.
            Assert.False(await CreateService(new TrailStore { Fails = true }).TryInsertAsync(new CustomQueryWrapper(query)));
        }

        /// <summary>
        /// GetListAsync ignores its predicates and returns every stored trail, so this test cannot
        /// prove filtering by the rows it gets back. Instead it inspects the predicates that the
        /// service handed to the store.
        /// </summary>
        [Fact]
        public async Task TheTrailsOfTheQueriedTimeRangeBecomeActivityTrailRows()
        {
            // The range set below runs one hour either side of this UTC time, so the trail falls
            // inside it.
            var created = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);
            var store = new TrailStore();
            store.Stored.Add(new ActivityTrail { Id = 7, CreatedOn = created, InitiatorEntityId = Guid.NewGuid(), InitiatorEntityName = "operator", Description = "Cohort analysis report run" });
            // The int limit of 50 is expected to reach the store as the uint 50 (see the
            // MaxResults assert).
            var query = new ActivityTrailsQuery { MaximumResultCount = 50 };
            query.TimeRange.SetTimeRange(created.AddHours(-1), created.AddHours(1));

            var (success, table) = await CreateService(store).TryRetrieveAsync(new ActivityTrailsQueryWrapper(query), CancellationToken.None);

            Assert.True(success);
            var row = table.Rows.Cast<DataRow>().Single();
            Assert.Equal((store.Stored[0].InitiatorEntityId, "operator", "Cohort analysis report run", created),
                ((Guid)row["InitiatorEntityId"], (string)row["InitiatorEntityName"], (string)row["Description"], (DateTime)row["Timestamp"]));
            // The activity type is checked by its numeric value cast to ActivityType.
            Assert.Equal((ActivityType)14, (ActivityType)row["ActivityType"]);
            Assert.Equal(50u, store.MaxResults);
            // The recorded AND predicates are rendered through SqlQueryHelper to check that they
            // form one inclusive CreatedOn range, with its two bounds numbered @1 and @2 in that
            // order.
            Assert.Equal(
                "WHERE (CreatedOn >= @1 AND CreatedOn <= @2)",
                SqlQueryHelper.BuildWhereClause(store.PredicatesAnd, null).Item1);
            // The predicate values must be the query's start and end times in that order, matching
            // @1 and @2 above.
            Assert.Equal(new object[] { query.TimeRange.StartTime, query.TimeRange.EndTime }, store.PredicatesAnd.Select(predicate => predicate.Value));

            // A token that is already cancelled is expected to make TryRetrieveAsync report
            // failure, even though this store would answer.
            Assert.False((await CreateService(store).TryRetrieveAsync(new ActivityTrailsQueryWrapper(query), new CancellationToken(true))).Success);
            // A failing store makes GetListAsync throw; the expected Success of false shows that
            // the exception is turned into a result.
            Assert.False((await CreateService(new TrailStore { Fails = true }).TryRetrieveAsync(new ActivityTrailsQueryWrapper(query), CancellationToken.None)).Success);
        }

        /// <summary>
        /// Ties three things together: the creation script, the ActivityTrailData properties that
        /// the converter produces, and the insert clause built from them. A column added in one
        /// place but not in the others fails here.
        /// </summary>
        [Fact]
        public void TheCreationScriptHoldsTheTableAndColumnsThatTheDataServiceWrites()
        {
            // AlprReports is the database name that the script is asked for; the asserts below
            // expect it in CREATE DATABASE and USE, and expect no DATABASE_NAME text anywhere in
            // the script.
            var script = new PluginDatabaseManager().GetSpecificCreationScript("AlprReports");
            var data = new ActivityTrailConverter().ToData(new ActivityTrail { InitiatorEntityName = "operator" });
            var (insertClause, parameters) = SqlQueryHelper.BuildInsertClause(data);

            // CRLF is turned into LF first, so the prefix check holds whichever line ending the
            // script uses.
            Assert.StartsWith("--Create database\nCREATE DATABASE [AlprReports]\nGO\n\n--Switch database\nUSE [AlprReports]\n", script.Replace("\r\n", "\n"));
            Assert.DoesNotContain("DATABASE_NAME", script);
            Assert.Contains("CREATE TABLE [ActivityTrails] (", script);
            var tableStart = script.IndexOf($"CREATE TABLE [{nameof(ActivityTrail)}] (", StringComparison.Ordinal);
            Assert.True(tableStart >= 0);
            // Cuts the text from the CREATE TABLE up to the next GO, so the column checks look
            // only at this table's definition.
            var table = script.Substring(tableStart, script.IndexOf("GO", tableStart, StringComparison.Ordinal) - tableStart);
            Assert.Contains("[Id] bigint NOT NULL IDENTITY(1,1)", table);
            // Each public instance property of ActivityTrailData must appear as a bracketed column
            // name in that block.
            foreach (var property in typeof(ActivityTrailData).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Assert.Contains($"[{property.Name}]", table);
            }

            // The five columns come in the order that ToData produced them, numbered @1 to @5. Id
            // is not among them, while the script declares it as an identity column.
            Assert.Equal("(InitiatorEntityId,InitiatorEntityName,Description,CreatedOn,ModifiedOn) VALUES (@1,@2,@3,@4,@5)", insertClause);
            // Index 2 is Description, which the trail left unset, so its parameter value is
            // expected to be null.
            Assert.Null(parameters[2].Value);
        }

        /// <summary>
        /// Two conversions are checked. In predicates, a char array is expected to become the
        /// string "AB1" and an enum its integer, so DayOfWeek.Friday becomes 5. In data tables, a
        /// nullable property is expected to become a column of its underlying type, with null rows
        /// stored as DBNull.Value.
        /// </summary>
        [Fact]
        public void PredicateValuesAndRecordColumnsKeepTheirDatabaseForm()
        {
            var predicates = new List<Predicate> { new("Code", Operator.Eq, "AB1".ToCharArray()), new("Day", Operator.Eq, DayOfWeek.Friday) };
            Assert.Equal(new object[] { "AB1", 5 }, SqlQueryHelper.BuildWhereClause(predicates, null).Item2.Select(parameter => parameter.Value));

            // The column list names only Count. The record with Count 3 gives 3, and the default
            // record gives a null Count, which becomes DBNull.Value.
            var table = DataTableHelper.CreateDataTable<NullableRecord>(new List<object> { new NullableRecord { Count = 3 }, new NullableRecord() }, new[] { nameof(NullableRecord.Count) });
            // DataColumn does not accept Nullable<int> as its type, so the column is expected to
            // be typed int.
            Assert.Equal(typeof(int), table.Columns[nameof(NullableRecord.Count)].DataType);
            Assert.Equal(new object[] { 3, DBNull.Value }, table.Rows.Cast<DataRow>().Select(row => row[0]));
        }

        /// <summary>
        /// A record with a single nullable property, used only to check how DataTableHelper turns a
        /// null into a column value.
        /// </summary>
        private sealed class NullableRecord
        {
            public int? Count { get; set; }
        }

        /// <summary>
        /// Passes the one store as both the command service and the query service. A new service is
        /// built per call, so the store is the only state shared between calls.
        /// </summary>
        private static ActivityTrailsService CreateService(TrailStore store) =>
            new ActivityTrailsService(store, store, new ActivityTrailConverter(), new ActivityTrailsConverter(), Logger);

        /// <summary>The plug-in's database, as the command and query services see it.</summary>
        private sealed class TrailStore : ICommandService<ActivityTrail>, IQueryService<ActivityTrail>
        {
            /// <summary>
            /// When set, InsertAsync and GetListAsync throw, which lets the tests reach the
            /// service's failure paths.
            /// </summary>
            public bool Fails { get; set; }

            /// <summary>
            /// Every item passed to InsertAsync, in call order.
            /// </summary>
            public List<ActivityTrail> Inserted { get; } = new List<ActivityTrail>();

            /// <summary>
            /// Trails that GetListAsync returns, all of them on every call.
            /// </summary>
            public List<ActivityTrail> Stored { get; } = new List<ActivityTrail>();

            /// <summary>
            /// The AND predicates of the last GetListAsync call; each call overwrites them.
            /// </summary>
            public IList<Predicate> PredicatesAnd { get; private set; }

            /// <summary>
            /// The limit of the last GetListAsync call, kept so the test can check how the query's
            /// MaximumResultCount was passed on.
            /// </summary>
            public uint MaxResults { get; private set; }

            public Task<long> InsertAsync(ActivityTrail item)
            {
                if (Fails)
                {
                    throw new InvalidOperationException("no database");
                }

                Inserted.Add(item);
                // Answers with a fixed 1 whatever the item.
                return Task.FromResult(1L);
            }

            /// <summary>
            /// Ignores predicatesOr and skipResults and does no filtering; it only records
            /// maxResults and predicatesAnd.
            /// </summary>
            public Task<IEnumerable<ActivityTrail>> GetListAsync(uint maxResults, IList<Predicate> predicatesAnd = null, IList<Predicate> predicatesOr = null, uint? skipResults = null)
            {
                if (Fails)
                {
                    throw new InvalidOperationException("no database");
                }

                (MaxResults, PredicatesAnd) = (maxResults, predicatesAnd);
                return Task.FromResult<IEnumerable<ActivityTrail>>(Stored);
            }

            /// <summary>
            /// The remaining members throw if called; these tests use only InsertAsync and
            /// GetListAsync.
            /// </summary>
            public Task InsertManyAsync(IList<ActivityTrail> items) => throw new NotSupportedException();

            public Task<bool> UpdateAsync(ActivityTrail item) => throw new NotSupportedException();

            public Task<bool> DeleteAsync(ActivityTrail item) => throw new NotSupportedException();

            public Task<bool> DeleteManyAsync(IList<Predicate> predicatesAnd = null, IList<Predicate> predicatesOr = null) => throw new NotSupportedException();

            public Task<ActivityTrail> GetAsync(long id) => throw new NotSupportedException();

            public Task<IEnumerable<ActivityTrail>> GetManyByPredicateAsync(uint maxResults, Predicate predicate, uint skipResults) => throw new NotSupportedException();

            public Task<uint> GetCountAsync(IList<Predicate> predicatesAnd = null, IList<Predicate> predicatesOr = null) => throw new NotSupportedException();
        }
    }
}
