/*
 * The parts of an SDK activity-trails query that the activity trails service reads: the time range
 * and the largest number of trails to return.
 */
using System;
using Genetec.Sdk.Queries;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Core
{
    public class ActivityTrailsQueryWrapper
    {
        public ActivityTrailsQueryWrapper(ActivityTrailsQuery query)
        {
            DateTimeStart = query.TimeRange.StartTime;
            DateTimeEnd = query.TimeRange.EndTime;
            MaximumResultCount = query.MaximumResultCount;
        }

        public DateTime DateTimeStart { get; }

        public DateTime DateTimeEnd { get; }

        public int MaximumResultCount { get; }
    }
}
