/*
 * Wraps one platform engine, given directly to Initialize or produced later by a factory passed to
 * LazyInitialize, and resolved on first use of Engine. Entity lookups go through the engine's
 * entity manager and can return light copies that hold only guid, name and, for LPR units,
 * location. FillUpCacheForEntityTypeAsync pages a configuration query to download entities of one
 * type. The three read retrievals each build a report query, run it as a task and map empty
 * results to null, throwing only on error-severity failures. Engine events are re-raised through
 * the service's own events once Initialize subscribes, and Dispose detaches them.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Common.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.SdkLights;
    using Genetec.Sdk;
    using Genetec.Sdk.Entities;
    using Genetec.Sdk.Queries;
    using Genetec.Sdk.Queries.LicensePlateManagement;
    using Genetec.Sdk.WeakEventManagers;
    using Genetec.Sdk.Workflows;

    public class EngineService : IEngineService, IDisposable
    {
        /// <summary>
        /// Cached engine; once set, every member reuses it and the factory is no longer consulted.
        /// </summary>
        private IEngine _engine;
        /// <summary>
        /// Deferred engine source, invoked at most once per successful resolution by the Engine
        /// getter.
        /// </summary>
        private Func<IEngine> _enginePromise;

        public event EventHandler<EventReceivedEventArgs> EventReceived;

        public event EventHandler<EntitiesInvalidatedEventArgs> EntitiesInvalidated;

        public event EventHandler<EntitiesAddedEventArgs> EntitiesAdded;

        public event EventHandler<EntitiesRemovedEventArgs> EntitiesRemoved;

        public IEngine Engine
        {
            // Returns the cached engine, else invokes the factory and caches its result; with no
            // factory, or a factory that returns null, it throws and nothing is cached.
            get => _engine ??= _enginePromise?.Invoke() ?? throw new InvalidOperationException("Engine is not initialized.");
            private set => _engine = value;
        }

        /// <summary>
        /// Only this path subscribes to engine events; an engine obtained through LazyInitialize is
        /// not hooked, so the relay events stay silent in that case.
        /// </summary>
        public void Initialize(IEngine engine)
        {
            Engine = engine;

            // The casts throw InvalidCastException if the engine does not implement the
            // invalidation or removal notification interfaces.
            Engine.EventReceived += OnEventReceived;
            ((INotifyEntityInvalidated)Engine).EntitiesInvalidated += OnEntitiesInvalidated;
            Engine.EntitiesAdded += OnEntitiesAdded;
            ((INotifyEntityRemoved)Engine).EntitiesRemoved += OnEntitiesRemoved;
        }

        public void LazyInitialize(Func<IEngine> enginePromise)
        {
            // Nothing is invoked here; if Initialize has already set an engine, this factory is
            // never used.
            _enginePromise = enginePromise;
        }

        public ReportQuery CreateReportQuery(ReportType reportType)
        {
            // The cast to TimeZoneInfo selects the overload that takes a time zone, and null
            // passes none.
            return Engine.ReportManager.CreateReportQuery(reportType, (TimeZoneInfo)null);
        }

        public Entity GetEntity(Guid id)
        {
            return Engine.GetEntity(id);
        }

        public LightEntity GetLightEntity(Guid id)
        {
            var entity = GetEntity(id);
            // Null when no entity is found, otherwise a copy carrying only guid and name.
            return entity == null ? null : new LightEntity(entity.Guid, entity.Name);
        }

        public LightLprUnit GetLightLprUnit(Guid id)
        {
            // The as-cast also yields null when the guid belongs to an entity that is not an LPR
            // unit.
            var entity = GetEntity(id) as LprUnit;
            return entity == null ? null : new LightLprUnit(entity.Guid, entity.Name, entity.GeographicalLocation);
        }

        public IList<LightLprUnit> GetLightLprUnits()
        {
            // Cast rather than a type filter: any returned entity that is not an LprUnit makes
            // this throw InvalidCastException.
            return GetEntities(EntityType.LprUnit)
                .Cast<LprUnit>()
                .Select(entity => new LightLprUnit(entity.Guid, entity.Name, entity.GeographicalLocation))
                .ToList();
        }

        public IList<Entity> GetEntities(EntityType entityType)
        {
            return Engine.EntityManager.GetEntities(entityType);
        }

        public IList<LightEntity> GetLightEntities(EntityType entityType)
        {
            return GetEntities(entityType)
                .Select(entity => new LightEntity(entity.Guid, entity.Name))
                .ToList();
        }

        public IList<TEntity> GetEntities<TEntity>(EntityType entityType)
            where TEntity : Entity
        {
            // Unlike GetLightLprUnits, mismatched entities are dropped silently by the as-cast and
            // null check.
            return GetEntities(entityType)
                .Select(x => x as TEntity)
                .Where(entity => entity != null)
                .ToList();
        }

        public async Task FillUpCacheForEntityTypeAsync(EntityType entityType)
        {
            // If the configuration report does not yield an EntityConfigurationQuery, the method
            // returns without querying.
            var query = Engine.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            if (query == null)
            {
                return;
            }

            query.EntityTypeFilter.Add(entityType);
            // Asks the query to bring related data along with each entity of the filtered type.
            query.DownloadAllRelatedData = true;

            const int pageSize = 1_000;
            query.PageSize = pageSize;
            // Starts at 0 because the loop increments before each request, so the first page asked
            // for is 1.
            query.Page = 0;

            QueryCompletedEventArgs queryResult;
            do
            {
                // Results are discarded; only the download side effect matters. With pageSize
                // 1,000, a page returning 1,000 rows or fewer ends the loop, and only one
                // returning 1,001 or more asks for the next page.
                query.Page++;
                // FromAsync turns the Begin/End pair into a task; ConfigureAwait(false) lets the
                // continuation run off the caller's context.
                queryResult = await Task<QueryCompletedEventArgs>
                    .Factory.FromAsync(query.BeginQuery, query.EndQuery, null)
                    .ConfigureAwait(false);
            }
            while (queryResult.Data.Rows.Count > pageSize);
        }

        public async Task<DataTable> RetrieveReadDataAsync(
            IList<Guid> lprUnitIds,
            DateTime from,
            DateTime to,
            int readReportTimeoutInMilliSec,
            RetrieveImagesOptions retrieveImagesOptions)
        {
            var query = Engine.ReportManager.CreateReportQuery(ReportType.ReadSummary, (TimeZoneInfo)null) as ReadQuery;
            if (query == null)
            {
                return null;
            }

            // Lifts the result cap so a long range is not truncated by the query's own limit.
            query.MaximumResultCount = int.MaxValue;

            // Each given unit becomes a read source; an empty list adds no sources.
            foreach (var lprUnitId in lprUnitIds)
            {
                query.SourceIds.Add(lprUnitId);
            }

            query.TimeRange.SetTimeRange(from, to);
            query.QueryTimeout = readReportTimeoutInMilliSec;
            query.RetrieveImagesOptions = retrieveImagesOptions;

            var queryResult = await Task<QueryCompletedEventArgs>
                .Factory.FromAsync(query.BeginQuery, query.EndQuery, null)
                .ConfigureAwait(false);

            // Only failures of Error severity throw; lesser failures fall through and return
            // whatever table came back.
            if (!queryResult.Success && queryResult.ErrorSeverity == Severity.Error)
            {
                throw new InvalidOperationException($"{nameof(RetrieveReadDataAsync)} failed: {queryResult.Error}");
            }

            var dataTable = queryResult.Data;
            // Both a missing table and a table with zero rows come back as null, so callers test
            // only for null.
            return dataTable == null || dataTable.Rows.Count < 1 ? null : dataTable;
        }

        public async Task<DataTable> RetrieveReadDataByLicensePlateAsync(
            string licensePlate,
            DateTime readTimestamp,
            bool mustRetrieveImages,
            ushort readReportTimeoutInMilliSec)
        {
            var query = Engine.ReportManager.CreateReportQuery(ReportType.ReadSummary, (TimeZoneInfo)null) as ReadQuery;
            if (query == null)
            {
                return null;
            }

            // Searches every LPR unit the engine returns rather than a caller-chosen list.
            foreach (var lprUnit in Engine.GetEntities(EntityType.LprUnit))
            {
                query.SourceIds.Add(lprUnit.Guid);
            }

            query.Plates.Add(licensePlate);

            query.RetrieveImagesOptions = mustRetrieveImages
                ? RetrieveImagesOptions.RetrieveImages
                : RetrieveImagesOptions.DoNotRetrieveImages;

            // SpecifyKind relabels the timestamp as UTC without converting its ticks, then a 100
            // ms span is anchored on it.
            query.TimeRange.SetTimeRange(DateTime.SpecifyKind(readTimestamp, DateTimeKind.Utc), TimeSpan.FromMilliseconds(100));
            // The ushort parameter caps this timeout at 65,535 ms.
            query.QueryTimeout = readReportTimeoutInMilliSec;

            var queryResult = await Task<QueryCompletedEventArgs>
                .Factory.FromAsync(query.BeginQuery, query.EndQuery, null)
                .ConfigureAwait(false);

            if (!queryResult.Success && queryResult.ErrorSeverity == Severity.Error)
            {
                throw new InvalidOperationException($"{nameof(RetrieveReadDataByLicensePlateAsync)} failed: {queryResult.Error}");
            }

            var dataTable = queryResult.Data;
            return dataTable == null || dataTable.Rows.Count < 1 ? null : dataTable;
        }

        public async Task<DataTable> RetrieveReadDataByIdAsync(
            Guid lprUnitId,
            Guid readId,
            DateTime readTimestamp,
            ushort readReportTimeoutInMilliSec)
        {
            if (!(Engine.ReportManager.CreateReportQuery(ReportType.ReadById, (TimeZoneInfo)null) is ReadByIdQuery query))
            {
                return null;
            }

            // A read id identifies one read, so a single result is requested.
            query.MaximumResultCount = 1;
            query.ReadId = readId;
            query.UnitSource = lprUnitId;
            // Unlike the plate lookup, the timestamp keeps whatever DateTimeKind the caller gave
            // it.
            query.TimeRange.SetTimeRange(readTimestamp, TimeSpan.FromMilliseconds(100));
            query.QueryTimeout = readReportTimeoutInMilliSec;

            var queryResult = await Task<QueryCompletedEventArgs>
                .Factory.FromAsync(query.BeginQuery, query.EndQuery, null)
                .ConfigureAwait(false);

            if (!queryResult.Success && queryResult.ErrorSeverity == Severity.Error)
            {
                throw new InvalidOperationException($"{nameof(RetrieveReadDataByIdAsync)} failed: {queryResult.Error}");
            }

            var dataTable = queryResult.Data;
            return dataTable == null || dataTable.Rows.Count < 1 ? null : dataTable;
        }

        public async Task<TResponse> SendRequestAsync<TRequest, TResponse>(Guid recipientId, TRequest request)
        {
            // Awaited so exceptions from the request manager surface to the caller unchanged.
            return await Engine.RequestManager.SendRequestAsync<TRequest, TResponse>(recipientId, request).ConfigureAwait(false);
        }

        public async Task<TResponse> SendRequestAsync<TRequest, TResponse>(Guid recipientId, TRequest request, TimeSpan timeout)
        {
            return await Engine.RequestManager.SendRequestAsync<TRequest, TResponse>(recipientId, request, timeout).ConfigureAwait(false);
        }

        /// <summary>
        /// Forwards a partial result for the query identified by uniqueId to the report manager.
        /// </summary>
        public void SendQueryResult(int uniqueId, ReportQueryResults queryResult)
        {
            Engine.ReportManager.SendQueryResult(uniqueId, queryResult);
        }

        /// <summary>
        /// Forwards the completion notice, with success flag and error details, for the given
        /// message.
        /// </summary>
        public void SendQueryCompleted(int messageId, Guid querySource, Guid systemGuid, bool successful, ReportError error, string errorDetail)
        {
            Engine.ReportManager.SendQueryCompleted(messageId, querySource, systemGuid, successful, error, errorDetail);
        }

        public void AddRequestHandler<TRequest, TResponse>(Action<TRequest, RequestCompletion<TResponse>> handlerAction)
        {
            // The handler is registered on the engine that Engine resolves at call time.
            Engine.RequestManager.AddRequestHandler(handlerAction);
        }

        public void RemoveRequestHandler<TRequest, TResponse>(Action<TRequest, RequestCompletion<TResponse>> handlerAction)
        {
            Engine.RequestManager.RemoveRequestHandler(handlerAction);
        }

        public string GetPluginConfig(Guid pluginGuid)
        {
            // Null when the guid is unknown or does not belong to a Role; otherwise the role's raw
            // configuration string, unparsed.
            var role = Engine.GetEntity(pluginGuid) as Role;
            return role?.SpecificConfiguration;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reading Engine here invokes the factory if no engine was cached, and throws if neither
        /// Initialize nor LazyInitialize supplied one.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Engine.EventReceived -= OnEventReceived;
                ((INotifyEntityInvalidated)Engine).EntitiesInvalidated -= OnEntitiesInvalidated;
                Engine.EntitiesAdded -= OnEntitiesAdded;
                ((INotifyEntityRemoved)Engine).EntitiesRemoved -= OnEntitiesRemoved;
            }
        }

        /// <summary>
        /// Re-raised with the engine's original sender rather than this service.
        /// </summary>
        private void OnEventReceived(object sender, EventReceivedEventArgs e)
        {
            EventReceived?.Invoke(sender, e);
        }

        /// <summary>
        /// Same relay pattern: forwards the engine's invalidation event unchanged when any
        /// subscriber is attached.
        /// </summary>
        private void OnEntitiesInvalidated(object sender, EntitiesInvalidatedEventArgs e)
        {
            EntitiesInvalidated?.Invoke(sender, e);
        }

        private void OnEntitiesRemoved(object sender, EntitiesRemovedEventArgs e)
        {
            EntitiesRemoved?.Invoke(sender, e);
        }

        private void OnEntitiesAdded(object sender, EntitiesAddedEventArgs e)
        {
            EntitiesAdded?.Invoke(sender, e);
        }
    }
}
