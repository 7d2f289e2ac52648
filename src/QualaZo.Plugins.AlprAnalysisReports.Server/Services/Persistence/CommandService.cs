/*
 * Exposes the write side over one entity type by passing every call straight to the injected
 * IDataService for that type, as QueryService does for the read side.
 */
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataServices;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Persistence
{
    /// <inheritdoc cref="ICommandService{T}" />
    public class CommandService<T> : ICommandService<T>
        where T : class
    {
        /// <summary>
        /// This is the only state, and every method forwards to it, so the results and errors are
        /// those of the data service.
        /// </summary>
        private readonly IDataService<T> _dataService;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandService{T}" /> class.
        /// </summary>
        /// <param name="dataService">The data service.</param>
        public CommandService(IDataService<T> dataService)
        {
            _dataService = dataService;
        }

        /// <inheritdoc cref="ICommandService{T}" />
        public Task<long> InsertAsync(T item)
        {
            return _dataService.InsertAsync(item);
        }

        /// <inheritdoc cref="ICommandService{T}" />
        public Task InsertManyAsync(IList<T> items)
        {
            return _dataService.InsertManyAsync(items);
        }

        /// <inheritdoc cref="ICommandService{T}" />
        public Task<bool> UpdateAsync(T item)
        {
            return _dataService.UpdateAsync(item);
        }

        /// <inheritdoc cref="ICommandService{T}" />
        public Task<bool> DeleteAsync(T item)
        {
            return _dataService.DeleteAsync(item);
        }

        /// <inheritdoc cref="ICommandService{T}" />
        public Task<bool> DeleteManyAsync(IList<Predicate> predicatesAnd = null, IList<Predicate> predicatesOr = null)
        {
            // Optional arguments arrive as null when omitted and are passed on unchanged, so their
            // meaning is left to the data service.
            return _dataService.DeleteManyAsync(predicatesAnd, predicatesOr);
        }
    }
}
