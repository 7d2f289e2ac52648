/*
 * Contract for the time-and-speed report: it turns a custom query into vehicle passage rows as a
 * DataTable, returned with a success flag, and it takes a token to stop early.
 */
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using System.Threading.Tasks;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using Genetec.Sdk.Diagnostics.Logging.Core;
using System.Threading;
using System.Data;
using QualaZo.Plugins.AlprAnalysisReports.Server.Globals;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Speed
{
    public interface ITimeAndSpeedService
    {
        Task<(bool Success, DataTable DataTable)> TryRetrieveVehiclePassageDataAsync(CustomQueryWrapper customQuery, CancellationToken token);
    }
}
