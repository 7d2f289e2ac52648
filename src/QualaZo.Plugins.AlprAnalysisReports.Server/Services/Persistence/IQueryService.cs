/*
 * Declares the read side of the generic persistence layer: fetch by numeric id, page through the
 * entities matching one predicate or two predicate lists, and count matches. The container maps
 * IQueryService<T> to QueryService<T>, with a new instance per resolve. Result counts and skip
 * values are unsigned, so negative sizes or offsets cannot be expressed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Light.GuardClauses;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataServices;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Persistence
{
    /// <summary>
    /// Paging skips first and then takes: GetListAsync with maxResults 50 and skipResults 100 skips
    /// the first 100 matches and returns up to the next 50. GetCountAsync takes the same two
    /// predicate lists, so the total for a paged list comes from passing the same lists to both
    /// methods.
    /// </summary>
    public interface IQueryService<T> where T : class
    {
        /// <param name="id"> The unique identifier of the item. </param>
        /// <returns> The entity from the unique identifier. </returns>
        Task<T> GetAsync(long id);

        /// <param name="maxResults"> The amount of results you wish the query to retrieve. </param>
        /// <param name="predicate"> A predicate for the query.</param>
        /// <param name="skipResults">The amount of results you wish the query to skip first.</param>
        /// <returns> A list of entities. </returns>
        Task<IEnumerable<T>> GetManyByPredicateAsync(uint maxResults, Predicate predicate, uint skipResults);

        /// <param name="maxResults"> The amount of results you wish the query to retrieve. </param>
        /// <param name="predicatesAnd"> (optional) A collection of predicates for the query, that will be joined using the AND operator. </param>
        /// <param name="predicatesOr"> (optional) A collection of predicates for the query, that will be joined using the OR operator. </param>
        /// <param name="skipResults"> (optional) The amount of results you wish the query to skip first. </param>
        /// <returns> A list of entities. </returns>
        Task<IEnumerable<T>> GetListAsync(uint maxResults,
                                          IList<Predicate> predicatesAnd = null,
                                          IList<Predicate> predicatesOr = null,
                                          uint? skipResults = null);
        /// <param name="predicatesAnd"> (optional) A collection of predicates for the query, that will be joined using the AND operator. </param>
        /// <param name="predicatesOr"> (optional) A collection of predicates for the query, that will be joined using the OR operator. </param>
        /// <returns> The amount of entities that currently exist. </returns>
        Task<uint> GetCountAsync(IList<Predicate> predicatesAnd = null, IList<Predicate> predicatesOr = null);
    }
}
