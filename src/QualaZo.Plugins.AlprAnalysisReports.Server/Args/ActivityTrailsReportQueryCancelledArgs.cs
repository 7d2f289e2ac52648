/*
 * Copies the message id and the query id out of the SDK's report-cancellation event into the
 * plugin-side argument that IActivityTrailsQueryHandler takes.
 */
using System;
using Genetec.Sdk;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Args
{
    public class ActivityTrailsReportQueryCancelledArgs : EventArgs
    {
        /// <summary>
        /// Leaves MessageId at 0 and QueryId at Guid.Empty, since this class sets its get-only
        /// properties nowhere else.
        /// </summary>
        public ActivityTrailsReportQueryCancelledArgs()
        {
        }

        public ActivityTrailsReportQueryCancelledArgs(ReportQueryCancelledEventArgs sdkEventArgs)
        {
            // Throws on a null SDK argument before any field is read.
            Check.MustNotBeNull(sdkEventArgs, nameof(sdkEventArgs));

            MessageId = sdkEventArgs.MessageId;
            QueryId = sdkEventArgs.QueryId;
        }

        /// <summary>
        /// Gets the message identifier.
        /// Mirror of <see cref="ReportQueryCancelledEventArgs.MessageId"/>.
        /// </summary>
        /// <value>The message identifier.</value>
        public virtual int MessageId { get; }

        /// <summary>
        /// Gets the unique identifier of the canceled query.
        /// </summary>
        /// <value>The unique identifier of the canceled query.</value>
        public virtual Guid QueryId { get; }
    }
}
