/*
 * Contract for the cohort report: from a custom query it produces the association rows as a
 * DataTable, returned with a success flag, and it takes a cancellation token.
 */
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using System.Threading.Tasks;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using Genetec.Sdk.Diagnostics.Logging.Core;
using System.Threading;
using System.Data;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Cohort
{
    public interface ICohortService
    {
        Task<(bool Success, DataTable DataTable)> TryRetrieveAssociationsAsync(CustomQueryWrapper customQuery, CancellationToken token);
    }
}
