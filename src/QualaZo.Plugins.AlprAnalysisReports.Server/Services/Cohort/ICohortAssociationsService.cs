/*
 * Two-step contract for cohort associations. FindLprReadAssociations records, per plate, an
 * occurrence count and a list of indices in a dictionary that the caller supplies.
 * ConsolidateAssociations then turns that dictionary, the read list and a minimum occurrence count
 * into a list of reads.
 */
using System.Collections.Generic;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Server.Entities;
using QualaZo.Plugins.AlprAnalysisReports.Server.Globals;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Services.Cohort
{
    public interface ICohortAssociationsService
    {
        void FindLprReadAssociations(IList<LprRead> lprReads,
                                     LprRead targetLprRead,
                                     CohortReportFiltersDto customFilter,
                                     IDictionary<string, (int occurrence, IList<int> indexes)> occurrencePerLicensePlate);

        IList<LprRead> ConsolidateAssociations(
            IDictionary<string, (int occurrence, IList<int> indexes)> occurrencePerLicensePlate,
            IList<LprRead> lprReads,
            int minOccurrences);
    }
}
