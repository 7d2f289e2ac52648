/*
 * Contract for storing one business type, implemented by DataService. Filters arrive as two
 * predicate lists, one combined with AND and one with OR. Reads page with maxResults plus an
 * optional skipResults, and GetCountAsync takes the same lists, so a caller can count a filtered
 * set and then fetch it page by page. Write methods take business objects and return either the
 * new id or a bool telling whether any row was affected; InsertManyAsync and DeleteManyByIdsAsync
 * return nothing.
 */
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataServices
{
    /// <summary>
    /// Provides data services for a view scope.
    /// </summary>
    /// <typeparam name="TBusiness">The business entity.</typeparam>
    public interface IDataService<TBusiness> where TBusiness : class
    {
        /// <summary>
        /// Gets a record asynchronously.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>The record.</returns>
        Task<TBusiness> GetAsync(long id);

        /// <summary>
        /// Returns rows whose predicate field is among the values listed in predicate.Value, ordered
        /// by Id, skipping skipResults and returning at most maxResults. Unlike GetListAsync, both
        /// limits are required, and the list must be non-empty.
        /// </summary>
        Task<IEnumerable<TBusiness>> GetManyByPredicateAsync(uint maxResults, Predicate predicate, uint skipResults);

        /// <summary>
        /// Gets a list of records asynchronously.
        /// </summary>
        /// <param name="predicatesAnd">Predicates to be evaluated using and operator.</param>
        /// <param name="predicatesOr">Predicates to be evaluated using or operator.</param>
        /// <param name="maxResults">Max number of results.</param>
        /// <param name="skipResults">The skip results.</param>
        /// <returns>The list of record asynchronously.</returns>
        Task<IEnumerable<TBusiness>> GetListAsync(uint maxResults, IList<Predicate> predicatesAnd, IList<Predicate> predicatesOr, uint? skipResults = null);

        /// <summary>
        /// Gets the number of results asynchronously.
        /// </summary>
        /// <param name="predicatesAnd">Predicates to be evaluated using and operator.</param>
        /// <param name="predicatesOr">Predicates to be evaluated using or operator.</param>
        /// <returns>The number of results.</returns>
        Task<uint> GetCountAsync(IList<Predicate> predicatesAnd, IList<Predicate> predicatesOr);

        /// <summary>
        /// Inserts an entry asynchronously.
        /// </summary>
        /// <param name="item">The item to insert.</param>
        /// <returns>The inserted id.</returns>
        Task<long> InsertAsync(TBusiness item);

        /// <summary>
        /// Inserts multiple entries asynchronously. Throws if the list is empty.
        /// </summary>
        /// <param name="items">The item to insert.</param>
        Task InsertManyAsync(IList<TBusiness> items);

        /// <summary>
        /// Updates an entry asynchronously.
        /// </summary>
        /// <param name="item">The item to update.</param>
        Task<bool> UpdateAsync(TBusiness item);

        /// <summary>
        /// Deletes an entry asynchronously.
        /// </summary>
        /// <param name="item">The item to delete.</param>
        Task<bool> DeleteAsync(TBusiness item);

        /// <summary>
        /// Deletes entries asynchronously.
        /// </summary>
        /// <param name="predicatesAnd">Predicates to be evaluated using and operator.</param>
        /// <param name="predicatesOr">Predicates to be evaluated using or operator.</param>
        Task<bool> DeleteManyAsync(IList<Predicate> predicatesAnd, IList<Predicate> predicatesOr);

        /// <summary>
        /// Deletes multiple entries asynchronously
        /// </summary>
        /// <param name="ids">The id list to delete</param>
        Task DeleteManyByIdsAsync(IList<long> ids);
    }
}
