/*
 * The parts of an SDK custom report query that the plug-in's report services read: the report type
 * it asks for, the filter JSON, the selected LPR units, the time range as start and span, the
 * timeout, and who runs it.
 */
using System;
using System.Collections.Generic;
using Genetec.Sdk.Queries;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Core
{
    public class CustomQueryWrapper
    {
        public CustomQueryWrapper(CustomQuery query)
        {
            CustomReportId = query.CustomReportId;
            FilterData = query.FilterData;
            QueryEntities = query.QueryEntities;
            DateTimeStart = query.TimeRange.StartTime;
            Timespan = query.TimeRange.EndTime - query.TimeRange.StartTime;
            QueryTimeout = query.QueryTimeout;
            InitiatorId = query.InitiatorId;
            InitiatorName = query.InitiatorName;
        }

        /// <summary>The report type id: <see cref="Globals.PluginGlobals"/> names the plug-in's own.</summary>
        public Guid CustomReportId { get; }

        public string FilterData { get; }

        /// <summary>The LPR units selected in the report's entity filter.</summary>
        public IEnumerable<Guid> QueryEntities { get; }

        public DateTime DateTimeStart { get; }

        public TimeSpan Timespan { get; }

        public int QueryTimeout { get; }

        public Guid InitiatorId { get; }

        public string InitiatorName { get; }
    }
}
