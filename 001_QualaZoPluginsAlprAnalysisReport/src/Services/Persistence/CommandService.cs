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
        private readonly IDataService<T> _dataService;

        public CommandService(IDataService<T> dataService)
        {
            _dataService = dataService;
        }

        public Task<long> InsertAsync(T item) => _dataService.InsertAsync(item);

        public Task InsertManyAsync(IList<T> items) => _dataService.InsertManyAsync(items);

        public Task<bool> UpdateAsync(T item) => _dataService.UpdateAsync(item);

        public Task<bool> DeleteAsync(T item) => _dataService.DeleteAsync(item);

        public Task<bool> DeleteManyAsync(IList<Predicate> predicatesAnd = null, IList<Predicate> predicatesOr = null) => _dataService.DeleteManyAsync(predicatesAnd, predicatesOr);
    }
}
