/*
 * Stand-in for the platform SDK (not served): the engine's notification events and their
 * arguments.
 */
using System;

namespace Genetec.Sdk
{
    /// <summary>
    /// These argument classes are empty in this stub, unlike the SDK's, which carry data such as a
    /// received event's type and source and the entities that were added.
    /// </summary>
    public class EventReceivedEventArgs : EventArgs
    {
    }

    public class EntitiesAddedEventArgs : EventArgs
    {
    }

    public class EntitiesInvalidatedEventArgs : EventArgs
    {
    }

    public class EntitiesRemovedEventArgs : EventArgs
    {
    }

    public class ReportQueryCancelledEventArgs : EventArgs
    {
        public ReportQueryCancelledEventArgs(int messageId, Guid queryId)
        {
            MessageId = messageId;
            QueryId = queryId;
        }

        public int MessageId { get; }

        public Guid QueryId { get; }
    }
}

namespace Genetec.Sdk.WeakEventManagers
{
    public interface INotifyEntityInvalidated
    {
        event EventHandler<EntitiesInvalidatedEventArgs> EntitiesInvalidated;
    }

    public interface INotifyEntityRemoved
    {
        event EventHandler<EntitiesRemovedEventArgs> EntitiesRemoved;
    }
}

namespace Genetec.Sdk.EventsArgs
{
    using Genetec.Sdk.Queries;

    public class ReportQueryReceivedEventArgs : EventArgs
    {
        public ReportQueryReceivedEventArgs(ReportQuery query, int messageId, Guid querySource)
        {
            Query = query;
            MessageId = messageId;
            QuerySource = querySource;
        }

        public ReportQuery Query { get; }

        public int MessageId { get; }

        public Guid QuerySource { get; }
    }
}
