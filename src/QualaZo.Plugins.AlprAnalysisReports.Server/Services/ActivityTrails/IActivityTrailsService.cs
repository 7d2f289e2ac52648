/*
 * Contract for storing activity trails from custom queries and reading them back for
 * activity-trail report queries. Retrieval returns a success flag paired with the result table, so
 * callers check Success before using DataTable, and it takes a token to stop early.
 */
using System.Threading.Tasks;
using Light.GuardClauses;
using Genetec.Sdk.Diagnostics.Logging.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Data;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.Persistence;
using System.Data;
using System.Threading;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.ActivityTrails
{
    public interface IActivityTrailsService
    {
        Task<bool> TryInsertAsync(CustomQueryWrapper customQuery);
        Task<(bool Success, DataTable DataTable)> TryRetrieveAsync(ActivityTrailsQueryWrapper query, CancellationToken token);
    }
}
