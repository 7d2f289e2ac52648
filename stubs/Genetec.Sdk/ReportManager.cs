/*
 * Stand-in for the platform SDK (not served): the report manager. It makes the queries that run
 * against the engine, delivers the queries that a host sends (QueryReceived) and their
 * cancellations (QueryCancelled) to the plug-ins, and hands the results and completions that a
 * plug-in sends back to the host (QueryResultsReceived, QueryCompletionReceived).
 */
using System;
using System.Threading;
using Genetec.Sdk.EventsArgs;
using Genetec.Sdk.Queries;
using Genetec.Sdk.Queries.LicensePlateManagement;

namespace Genetec.Sdk
{
    public sealed class QueryResultsReceivedEventArgs : EventArgs
    {
        public QueryResultsReceivedEventArgs(ReportQueryResults results)
        {
            Results = results;
        }

        public ReportQueryResults Results { get; }
    }

    public sealed class QueryCompletionReceivedEventArgs : EventArgs
    {
        public QueryCompletionReceivedEventArgs(bool successful, ReportError error, string errorDetail)
        {
            Successful = successful;
            Error = error;
            ErrorDetail = errorDetail;
        }

        public bool Successful { get; }

        public ReportError Error { get; }

        public string ErrorDetail { get; }
    }

    public sealed class ReportManager
    {
        private readonly Engine _engine;
        private int _lastMessageId;

        internal ReportManager(Engine engine)
        {
            _engine = engine;
        }

        public event EventHandler<ReportQueryReceivedEventArgs> QueryReceived;

        public event EventHandler<ReportQueryCancelledEventArgs> QueryCancelled;

        public event EventHandler<QueryResultsReceivedEventArgs> QueryResultsReceived;

        public event EventHandler<QueryCompletionReceivedEventArgs> QueryCompletionReceived;

        public ReportQuery CreateReportQuery(ReportType reportType) => CreateReportQuery(reportType, null);

        /// <summary>The stand-in keeps every time in UTC, so the time zone is not used.</summary>
        public ReportQuery CreateReportQuery(ReportType reportType, TimeZoneInfo timeZone)
        {
            ReportQuery query = reportType switch
            {
                ReportType.Configuration => new EntityConfigurationQuery(),
                ReportType.ReadSummary => new ReadQuery(),
                ReportType.ReadById => new ReadByIdQuery(),
                ReportType.Custom => new CustomQuery(),
                ReportType.ActivityTrails => new ActivityTrailsQuery(),
                _ => throw new ArgumentOutOfRangeException(nameof(reportType)),
            };
            query.Engine = _engine;
            return query;
        }

        /// <summary>Delivers a query to the plug-ins, as a client's query reaches them; returns its message id.</summary>
        public int SendQuery(ReportQuery query, Guid querySource)
        {
            var messageId = Interlocked.Increment(ref _lastMessageId);
            QueryReceived?.Invoke(this, new ReportQueryReceivedEventArgs(query, messageId, querySource));
            return messageId;
        }

        public void CancelQuery(int messageId, ReportQuery query)
        {
            QueryCancelled?.Invoke(this, new ReportQueryCancelledEventArgs(messageId, query.QueryId));
        }

        public void SendQueryResult(int uniqueId, ReportQueryResults queryResult)
        {
            QueryResultsReceived?.Invoke(this, new QueryResultsReceivedEventArgs(queryResult));
        }

        public void SendQueryCompleted(int messageId, Guid querySource, Guid systemGuid, bool successful, ReportError error, string errorDetail)
        {
            QueryCompletionReceived?.Invoke(this, new QueryCompletionReceivedEventArgs(successful, error, errorDetail));
        }
    }
}
