/*
 * Contract for pairing plate reads into vehicle passages under a speed report filter. It runs
 * synchronously on reads already loaded as a list, not on a query, and returns one
 * VehiclePassageData per passage found.
 */
using System.Collections.Generic;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Speed
{
    public interface IVehiclePassageService
    {
        /// <summary>
        /// Finds the passages within the criteria.
        /// Uses the LPR timestamps, entry and exit unit as criteria.
        /// </summary>
        /// <param name="lprReads">The lpr reads.</param>
        /// <param name="customFilter">The custom filter.</param>
        /// <returns></returns>
        IList<VehiclePassageData> FindPassagesWithinCriteria(IList<LprRead> lprReads, SpeedReportFiltersDto customFilter);
    }
}
