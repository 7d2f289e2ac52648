/*
 * Copies the message id and the query id from the SDK's report-cancellation event into the
 * argument that ICustomQueryHandler.ProcessQueryCancelled takes.
 */
using System;
using Genetec.Sdk;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Args
{
    public class CustomReportQueryCancelledArgs : EventArgs
    {
        /// <summary>
        /// Leaves MessageId at 0 and QueryId at Guid.Empty.
        /// </summary>
        public CustomReportQueryCancelledArgs()
        {
        }

        public CustomReportQueryCancelledArgs(ReportQueryCancelledEventArgs sdkEventArgs)
        {
            // Because sdkEventArgs is read directly here, a null argument throws
            // NullReferenceException.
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
