/*
 * The cohort report's filter as it travels between the client's filter view and the server: the
 * searched plate, the minimum number of times another plate must be seen with it, and the time
 * window in seconds around each read of it. Newtonsoft writes the properties and reads them back
 * through the constructor.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Common.Dto
{
    public sealed class CohortReportFiltersDto
    {
        public CohortReportFiltersDto(string licensePlate, int occurrences, int timeWindowInSecs)
        {
            LicensePlate = licensePlate;
            Occurrences = occurrences;
            TimeWindowInSecs = timeWindowInSecs;
        }

        public string LicensePlate { get; }

        public int Occurrences { get; }

        public int TimeWindowInSecs { get; }
    }
}
