/*
 * The time-and-speed report's filter as it travels between the client's filter view and the
 * server: the entry and exit LPR units, the distance between them as the user gives it, and the
 * measurement that distance is in.
 */
using System;
using QualaZo.Plugins.AlprAnalysisReports.Common.Enums;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Dto
{
    public sealed class SpeedReportFiltersDto
    {
        public Guid EntryLprUnitId { get; set; }

        public Guid ExitLprUnitId { get; set; }

        public double Distance { get; set; }

        public SpeedFilterMeasurementType MeasurementType { get; set; }
    }
}
