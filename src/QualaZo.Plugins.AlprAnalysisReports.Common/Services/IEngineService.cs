using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Genetec.Sdk;
using Genetec.Sdk.Entities;
using Genetec.Sdk.Queries;
using Genetec.Sdk.Workflows;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.SdkLights;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Services
{
    /// <summary>
    /// Provides access to SDK operations and entity management.
    /// </summary>
    public interface IEngineService : IDisposable
    {
        /// <summary>
        /// Occurs when an event is received from the live event stream.
        /// </summary>
        event EventHandler<EventReceivedEventArgs> EventReceived;

        /// <summary>
        /// Occurs when one or more entities are invalidated.
        /// </summary>
        event EventHandler<EntitiesInvalidatedEventArgs> EntitiesInvalidated;

        /// <summary>
        /// Occurs when entities are added to the SDK cache.
        /// </summary>
        event EventHandler<EntitiesAddedEventArgs> EntitiesAdded;

        /// <summary>
        /// Occurs when entities are removed from the SDK cache.
        /// </summary>
        event EventHandler<EntitiesRemovedEventArgs> EntitiesRemoved;

        /// <summary>
        /// Gets the current engine instance.
        /// </summary>
        IEngine Engine { get; }

        /// <summary>
        /// Initializes the service with an active engine instance.
        /// </summary>
        void Initialize(IEngine engine);

        /// <summary>
        /// Gets an entity by its unique identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the entity.</param>
        /// <returns>The requested entity.</returns>
        Entity GetEntity(Guid id);

        /// <summary>
        /// Gets a list of entities of a specified type.
        /// </summary>
        /// <param name="entityType">The type of entities to retrieve.</param>
        /// <returns>List of requested entities.</returns>
        IList<Entity> GetEntities(EntityType entityType);

        /// <summary>
        /// Gets a list of strongly typed entities matching the specified entity type.
        /// </summary>
        /// <typeparam name="TEntity">The type of entity to return. Must be derived from Entity.</typeparam>
        /// <param name="entityType">The entity type to filter by.</param>
        /// <returns>A list of entities that match the specified entity type, cast to TEntity.</returns>
        IList<TEntity> GetEntities<TEntity>(EntityType entityType) where TEntity : Entity;

        /// <summary>
        /// Creates a report query for the specified report type.
        /// </summary>
        ReportQuery CreateReportQuery(ReportType reportType);

        /// <summary>
        /// Retrieves ALPR read data for the specified LPR units within a date range.
        /// </summary>
        /// <param name="lprUnitIds">List of LPR unit identifiers to query.</param>
        /// <param name="from">The start date for the query.</param>
        /// <param name="to">The end date for the query.</param>
        /// <param name="readReportTimeoutInMilliSec">Timeout value in milliseconds.</param>
        /// <param name="retrieveImagesOptions">Options specifying which images to retrieve.</param>
        /// <returns>A DataTable containing the ALPR read data.</returns>
        Task<DataTable> RetrieveReadDataAsync(IList<Guid> lprUnitIds, DateTime from, DateTime to, int readReportTimeoutInMilliSec, RetrieveImagesOptions retrieveImagesOptions = RetrieveImagesOptions.LicensePlateImage);

        /// <summary>
        /// Searches ALPR reads by their unique identifier.
        /// </summary>
        /// <param name="lprUnitId">The unique identifier of the LPR unit.</param>
        /// <param name="readId">The unique identifier of the read.</param>
        /// <param name="readTimestamp">The timestamp of the read.</param>
        /// <param name="readReportTimeoutInMilliSec">Timeout value in milliseconds.</param>
        /// <returns>A DataTable containing the matching ALPR read data.</returns>
        Task<DataTable> RetrieveReadDataByIdAsync(Guid lprUnitId, Guid readId, DateTime readTimestamp, ushort readReportTimeoutInMilliSec);

        /// <summary>
        /// Searches ALPR reads by license plate number.
        /// </summary>
        /// <param name="licensePlate">The license plate number to search for.</param>
        /// <param name="readTimestamp">The timestamp of the read.</param>
        /// <param name="mustRetrieveImages">Whether to retrieve associated images.</param>
        /// <param name="readReportTimeoutInMilliSec">Timeout value in milliseconds.</param>
        /// <returns>A DataTable containing the matching ALPR read data.</returns>
        Task<DataTable> RetrieveReadDataByLicensePlateAsync(string licensePlate, DateTime readTimestamp, bool mustRetrieveImages, ushort readReportTimeoutInMilliSec);

        /// <summary>
        /// Sends a request to a recipient and awaits a response.
        /// </summary>
        /// <typeparam name="TRequest">Type of the request.</typeparam>
        /// <typeparam name="TResponse">Type of the expected response.</typeparam>
        /// <param name="recipientId">Unique identifier of the recipient.</param>
        /// <param name="request">The request to send.</param>
        /// <returns>The response from the recipient.</returns>
        Task<TResponse> SendRequestAsync<TRequest, TResponse>(Guid recipientId, TRequest request);

        /// <summary>
        /// Sends a request to a recipient with a configurable timeout and awaits a response.
        /// </summary>
        /// <typeparam name="TRequest">Type of the request.</typeparam>
        /// <typeparam name="TResponse">Type of the expected response.</typeparam>
        /// <param name="recipientId">Unique identifier of the recipient.</param>
        /// <param name="request">The request to send.</param>
        /// <param name="timeout">Maximum time to wait for a response.</param>
        /// <returns>The response from the recipient.</returns>
        Task<TResponse> SendRequestAsync<TRequest, TResponse>(Guid recipientId, TRequest request, TimeSpan timeout);

        /// <summary>
        /// Sends a query result back to the caller.
        /// </summary>
        void SendQueryResult(int uniqueId, ReportQueryResults queryResult);

        /// <summary>
        /// Sends query completion status to the caller.
        /// </summary>
        void SendQueryCompleted(int messageId, Guid querySource, Guid systemGuid, bool successful, ReportError error, string errorDetail);

        /// <summary>
        /// Registers a handler for incoming requests of a specified type.
        /// </summary>
        /// <typeparam name="TRequest">Type of the request to handle.</typeparam>
        /// <typeparam name="TResponse">Type of the response to return.</typeparam>
        /// <param name="handlerAction">Action to handle the request and provide completion.</param>
        void AddRequestHandler<TRequest, TResponse>(Action<TRequest, RequestCompletion<TResponse>> handlerAction);

        /// <summary>
        /// Removes a previously registered request handler.
        /// </summary>
        /// <typeparam name="TRequest">Type of the request.</typeparam>
        /// <typeparam name="TResponse">Type of the response.</typeparam>
        /// <param name="handlerAction">Action to remove.</param>
        void RemoveRequestHandler<TRequest, TResponse>(Action<TRequest, RequestCompletion<TResponse>> handlerAction);

        /// <summary>
        /// Fills up the entity cache with entities of a given type.
        /// </summary>
        /// <param name="entityType">The entity type to be cached.</param>
        Task FillUpCacheForEntityTypeAsync(EntityType entityType);

        /// <summary>
        /// Gets a unique Light equivalent of a regular entity.
        /// </summary>
        /// <param name="id">The unique identifier of the entity.</param>
        /// <returns>The requested entity.</returns>
        LightEntity GetLightEntity(Guid id);

        /// <summary>
        /// Gets a list of Light-version entities of a specified type.
        /// </summary>
        /// <param name="entityType">The type of entities to retrieve.</param>
        /// <returns>List of requested entities.</returns>
        IList<LightEntity> GetLightEntities(EntityType entityType);

        /// <summary>
        /// Retrieves the plugin configuration for the defined system configuration tasks.
        /// </summary>
        /// <param name="pluginGuid">The unique identifier of the plugin defined system tasks</param>
        /// <returns>The plugin configuration. Otherwise, null</returns>
        string GetPluginConfig(Guid pluginGuid);

        /// <summary>
        /// Tries to initialize the service with the engine that's generated by a promise.
        /// </summary>
        /// <param name="enginePromise">The promise to create the engine.</param>
        void LazyInitialize(Func<IEngine> enginePromise);

        /// <summary>
        /// Gets a unique Light equivalent of an ALPR unit
        /// </summary>
        /// <param name="id">The unique identifier of the ALPR unit.</param>
        /// <returns>The Light version of the ALPR unit if found.</returns>
        LightLprUnit GetLightLprUnit(Guid id);

        /// <summary>
        /// Gets a list of Light-version ALPR units.
        /// </summary>
        /// <returns>List of requested entities.</returns>
        IList<LightLprUnit> GetLightLprUnits();
    }
}
