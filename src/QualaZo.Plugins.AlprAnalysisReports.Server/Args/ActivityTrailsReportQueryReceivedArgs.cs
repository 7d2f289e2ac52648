/*
 * Wraps the SDK report-query event for activity-trail queries: the query is cast and wrapped in
 * ActivityTrailsQueryWrapper, and the message id and query source are copied, so the handler and
 * the response service receive one argument with everything they need.
 */
using System;
using Genetec.Sdk.EventsArgs;
using Genetec.Sdk.Queries;
using Light.GuardClauses;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Args
{
    public class ActivityTrailsReportQueryReceivedArgs : EventArgs
    {
        /// <summary>
        /// ActivityTrailsQuery stays null and the ids stay at their zero values.
        /// </summary>
        public ActivityTrailsReportQueryReceivedArgs()
        {
        }

        public ActivityTrailsReportQueryReceivedArgs(ReportQueryReceivedEventArgs sdkEventArgs)
        {
            Check.MustNotBeNull(sdkEventArgs, nameof(sdkEventArgs));

            // The as cast yields null when the query is not an ActivityTrailsQuery, and the
            // wrapper then receives that null.
            ActivityTrailsQuery = new ActivityTrailsQueryWrapper(sdkEventArgs.Query as ActivityTrailsQuery);
            MessageId = sdkEventArgs.MessageId;
            QuerySource = sdkEventArgs.QuerySource;
        }

        /// <summary>
        /// Gets the activity trails query.
        /// Mirror of <see cref="ReportQueryReceivedEventArgs.Query"/>.
        /// </summary>
        public virtual ActivityTrailsQueryWrapper ActivityTrailsQuery { get; }

        /// <summary>
        /// Gets the message identifier.
        /// Mirror of <see cref="ReportQueryReceivedEventArgs.MessageId"/>.
        /// </summary>
        public virtual int MessageId { get; }

        /// <summary>
        /// Gets the unique identifier of the entity that generated the query.
        /// Mirror of <see cref="ReportQueryReceivedEventArgs.QuerySource"/>.
        /// </summary>
        public virtual Guid QuerySource { get; }
    }
}
