/*
 * Exposes read-only queries over one entity type by passing every call straight to the injected
 * IDataService for that type, with no filtering, caching or change to arguments or results. Lookup
 * by id, lookup by one predicate with paging, lookup by AND and OR predicate lists, and counting
 * each map one to one onto the data service.
 */
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataServices;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Persistence
{
    /// <inheritdoc cref="IQueryService{T}" />
    public class QueryService<T> : IQueryService<T>
        where T : class
    {
        /// <summary>
        /// This is the only state, and every method forwards to it, so the results and errors are
        /// those of the data service.
        /// </summary>
        private readonly IDataService<T> _dataService;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryService{T}" /> class.
        /// </summary>
        /// <param name="dataService">The data service.</param>
        public QueryService(IDataService<T> dataService)
        {
            _dataService = dataService;
        }

        /// <inheritdoc cref="IQueryService{T}" />
        public Task<T> GetAsync(long id)
        {
            return _dataService.GetAsync(id);
        }
        
        /// <inheritdoc cref="IQueryService{T}" />
        public Task<IEnumerable<T>> GetManyByPredicateAsync(
            uint maxResults,
            Predicate predicate,
            uint skipResults)
        {
            return _dataService.GetManyByPredicateAsync(maxResults, predicate, skipResults);
        }

        /// <inheritdoc cref="IQueryService{T}" />
        public Task<IEnumerable<T>> GetListAsync(
            uint maxResults,
            IList<Predicate> predicatesAnd = null,
            IList<Predicate> predicatesOr = null,
            uint? skipResults = null)
        {
            // Optional arguments arrive as null when omitted and are passed on unchanged, so their
            // meaning is left to the data service.
            return _dataService.GetListAsync(maxResults, predicatesAnd, predicatesOr, skipResults);
        }

        /// <inheritdoc cref="IQueryService{T}" />
        public Task<uint> GetCountAsync(IList<Predicate> predicatesAnd = null, IList<Predicate> predicatesOr = null)
        {
            return _dataService.GetCountAsync(predicatesAnd, predicatesOr);
        }
    }
}
