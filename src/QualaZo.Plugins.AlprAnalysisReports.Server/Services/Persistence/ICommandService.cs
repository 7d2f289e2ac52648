/*
 * Declares the write side of the generic persistence layer: single and bulk insert, update,
 * delete, and delete by predicate. The container maps ICommandService<T> for any class to
 * CommandService<T> and creates a new instance on each resolve.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using Light.GuardClauses;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataServices;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Persistence
{
    /// <summary>
    /// DeleteManyAsync accepts two separate predicate lists, one joined with AND and one with OR.
    /// Both default to null, so a caller may pass either one by name alone. InsertManyAsync returns
    /// no per-item result, unlike InsertAsync.
    /// </summary>
    public interface ICommandService<T> where T : class
    {
        /// <param name="item"> The item to be inserted. </param>
        /// <returns> The identity "Id" of the inserted <see cref="T"/>, or <c>0</c> if not applicable. </returns>
        Task<long> InsertAsync(T item);

        /// <param name="items"> The items to be inserted. </param>
        Task InsertManyAsync(IList<T> items);

        /// <param name="item"> The item to be updated. </param>
        /// <returns> <c><see langword="true"/></c> if the update was successful, <c><see langword="false"/></c> otherwise. </returns>
        Task<bool> UpdateAsync(T item);

        /// <param name="item"> The item to be deleted. </param>
        /// <returns> <c><see langword="true"/></c> if the deletion was successful, <c><see langword="false"/></c> otherwise. </returns>
        Task<bool> DeleteAsync(T item);

        /// <param name="predicatesAnd"> A collection of predicates for the query, that will be joined using the AND operator. </param>
        /// <param name="predicatesOr"> A collection of predicates for the query, that will be joined using the OR operator. </param>
        /// <returns> <c><see langword="true"/></c> if the deletion was successful, <c><see langword="false"/></c> otherwise. </returns>
        Task<bool> DeleteManyAsync(IList<Predicate> predicatesAnd = null, IList<Predicate> predicatesOr = null);
    }
}
