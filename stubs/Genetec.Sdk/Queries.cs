/*
 * Stand-in for the platform SDK (not served): report queries. A query made by the stand-in
 * engine's report manager runs against that engine when it is begun; the queries that a plug-in
 * answers (custom and activity-trail queries) reach the plug-in through ReportManager.SendQuery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Genetec.Sdk.Entities;

namespace Genetec.Sdk.Queries
{
    public sealed class TimeRange
    {
        public DateTime StartTime { get; private set; } = DateTime.MinValue;

        public DateTime EndTime { get; private set; } = DateTime.MaxValue;

        public void SetTimeRange(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public void SetTimeRange(DateTime startTime, TimeSpan span)
        {
            SetTimeRange(startTime, startTime.Add(span));
        }

        /// <summary>Compares in UTC; a time of unspecified kind is taken as UTC.</summary>
        internal bool Contains(DateTime time)
        {
            var ticks = ToUtc(time).Ticks;
            return ticks >= ToUtc(StartTime).Ticks && ticks <= ToUtc(EndTime).Ticks;
        }

        private static DateTime ToUtc(DateTime time) => time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time;
    }

    public sealed class QueryCompletedEventArgs : EventArgs
    {
        public QueryCompletedEventArgs(bool success, DataTable data, string error = null, Severity errorSeverity = Severity.Information)
        {
            Success = success;
            Data = data;
            Error = error;
            ErrorSeverity = errorSeverity;
        }

        public bool Success { get; }

        public DataTable Data { get; }

        public string Error { get; }

        public Severity ErrorSeverity { get; }
    }

    public sealed class ReportQueryResults
    {
        public ReportQueryResults(DataTable data)
        {
            Data = data;
        }

        public DataTable Data { get; }
    }

    public abstract class ReportQuery
    {
        public Guid QueryId { get; } = Guid.NewGuid();

        public TimeRange TimeRange { get; } = new TimeRange();

        public int QueryTimeout { get; set; }

        public int MaximumResultCount { get; set; } = 10_000;

        public int Page { get; set; }

        public int PageSize { get; set; }

        /// <summary>The user or entity on whose behalf the query runs.</summary>
        public Guid InitiatorId { get; set; }

        public string InitiatorName { get; set; }

        internal Engine Engine { get; set; }

        /// <summary>
        /// Unlike the SDK, which sends the query to the platform's servers, this stub answers it on
        /// a pool thread from its own engine's entities and reads through Execute. It then calls
        /// back with the finished task.
        /// </summary>
        public IAsyncResult BeginQuery(AsyncCallback callback, object state)
        {
            var completion = new TaskCompletionSource<QueryCompletedEventArgs>(state);
            Task.Run(() =>
            {
                try
                {
                    completion.SetResult(Engine == null
                        ? new QueryCompletedEventArgs(false, null, "The query was not created by an engine.", Severity.Error)
                        : new QueryCompletedEventArgs(true, Execute(Engine)));
                }
                catch (Exception ex)
                {
                    completion.SetResult(new QueryCompletedEventArgs(false, null, ex.Message, Severity.Error));
                }

                callback?.Invoke(completion.Task);
            });
            return completion.Task;
        }

        public QueryCompletedEventArgs EndQuery(IAsyncResult asyncResult)
        {
            return ((Task<QueryCompletedEventArgs>)asyncResult).GetAwaiter().GetResult();
        }

        /// <summary>Answers the query from the engine's own data.</summary>
        internal virtual DataTable Execute(Engine engine)
        {
            throw new NotSupportedException($"{GetType().Name} is answered by the plug-in that handles it, not by the engine.");
        }
    }

    public class CustomQuery : ReportQuery
    {
        /// <summary>The report type that the query asks for.</summary>
        public Guid CustomReportId { get; set; }

        public string FilterData { get; set; }

        public List<Guid> QueryEntities { get; } = new List<Guid>();
    }

    public class ActivityTrailsQuery : ReportQuery
    {
    }

    public class EntityConfigurationQuery : ReportQuery
    {
        public List<EntityType> EntityTypeFilter { get; } = new List<EntityType>();

        public bool DownloadAllRelatedData { get; set; }

        internal override DataTable Execute(Engine engine)
        {
            var table = new DataTable();
            table.Columns.Add("Guid", typeof(Guid));
            var entities = engine.Entities.Where(entity => EntityTypeFilter.Contains(entity.EntityType)).ToList();
            foreach (var entity in entities.Skip(Math.Max(Page - 1, 0) * PageSize).Take(PageSize > 0 ? PageSize : entities.Count))
            {
                engine.Cache(entity);
                table.Rows.Add(entity.Guid);
            }

            return table;
        }
    }
}

namespace Genetec.Sdk.Queries.LicensePlateManagement
{
    /// <summary>Plate reads of the given source units, in the time range, optionally of the given plates.</summary>
    public class ReadQuery : ReportQuery
    {
        public List<Guid> SourceIds { get; } = new List<Guid>();

        public List<string> Plates { get; } = new List<string>();

        public RetrieveImagesOptions RetrieveImagesOptions { get; set; } = RetrieveImagesOptions.LicensePlateImage;

        internal override DataTable Execute(Engine engine)
        {
            var table = new DataTable();
            table.Columns.Add("ReadId", typeof(Guid));
            table.Columns.Add("Plate", typeof(string));
            table.Columns.Add("UnitId", typeof(Guid));
            table.Columns.Add("TimestampUtc", typeof(DateTime));
            table.Columns.Add("PlateState", typeof(string));
            table.Columns.Add("ContextThumbnailImage", typeof(byte[]));
            table.Columns.Add("LprThumbnailImage", typeof(byte[]));
            table.Columns.Add("AttributesXml", typeof(string));

            var reads = engine.Reads
                .Where(read => SourceIds.Contains(read.UnitId) && TimeRange.Contains(read.TimestampUtc))
                .Where(read => Plates.Count == 0 || Plates.Any(plate => string.Equals(plate, read.Plate, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(read => read.TimestampUtc)
                .Take(MaximumResultCount);
            foreach (var read in reads)
            {
                var plateImage = RetrieveImagesOptions == RetrieveImagesOptions.DoNotRetrieveImages ? null : read.PlateImage;
                var contextImage = RetrieveImagesOptions == RetrieveImagesOptions.RetrieveImages ? read.ContextImage : null;
                table.Rows.Add(read.ReadId, read.Plate, read.UnitId, read.TimestampUtc, read.PlateState ?? string.Empty,
                    contextImage ?? new byte[0], plateImage ?? new byte[0], read.AttributesXml ?? string.Empty);
            }

            return table;
        }
    }

    /// <summary>One read, found by its id and unit, with its full images.</summary>
    public class ReadByIdQuery : ReportQuery
    {
        public Guid ReadId { get; set; }

        public Guid UnitSource { get; set; }

        internal override DataTable Execute(Engine engine)
        {
            var table = new DataTable();
            table.Columns.Add("ReadId", typeof(Guid));
            table.Columns.Add("Plate", typeof(string));
            table.Columns.Add("PlateState", typeof(string));
            table.Columns.Add("LprImage", typeof(byte[]));
            table.Columns.Add("ContextImage", typeof(byte[]));

            foreach (var read in engine.Reads.Where(read => read.ReadId == ReadId && read.UnitId == UnitSource && TimeRange.Contains(read.TimestampUtc)).Take(MaximumResultCount))
            {
                table.Rows.Add(read.ReadId, read.Plate, read.PlateState ?? string.Empty, read.PlateImage ?? new byte[0], read.ContextImage ?? new byte[0]);
            }

            return table;
        }
    }
}
