/*
 * Carries a received custom report query to ICustomQueryHandler: the SDK query is cast to
 * CustomQuery and wrapped, and the message id and query source are copied, so all three travel
 * with the query to the response service, which takes these args.
 */
using System;
using Genetec.Sdk.EventsArgs;
using Genetec.Sdk.Queries;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Args
{
    /// <summary>
    /// Encapsulates arguments of a received <see cref="CustomQueryWrapper"/>. 
    /// </summary>
    public class CustomReportQueryReceivedArgs : EventArgs
    {
        /// <summary>
        /// CustomQuery stays null and the ids keep their zero values.
        /// </summary>
        public CustomReportQueryReceivedArgs()
        {
        }

        public CustomReportQueryReceivedArgs(ReportQueryReceivedEventArgs sdkEventArgs)
        {
            // A query of another type becomes null through the as cast and reaches the wrapper as
            // null; a null sdkEventArgs throws here.
            CustomQuery = new CustomQueryWrapper(sdkEventArgs.Query as CustomQuery);
            MessageId = sdkEventArgs.MessageId;
            QuerySource = sdkEventArgs.QuerySource;
        }

        /// <summary>
        /// Gets the custom query.
        /// Mirror of <see cref="ReportQueryReceivedEventArgs.Query"/>.
        /// </summary>
        public virtual CustomQueryWrapper CustomQuery { get; }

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
