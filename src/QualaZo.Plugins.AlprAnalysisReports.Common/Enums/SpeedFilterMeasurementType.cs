namespace QualaZo.Plugins.AlprAnalysisReports.Common.Enums
{
    /// <summary>
    /// The unit of the speed filter's distance, and so of the average speed.
    /// </summary>
    public enum SpeedFilterMeasurementType
    {
        /// <summary>Kilometres, km/h.</summary>
        Metric,

        /// <summary>Miles, mph.</summary>
        Imperial,
    }
}
