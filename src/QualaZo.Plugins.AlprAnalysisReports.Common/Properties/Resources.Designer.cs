/*
 * Strongly typed access to the localized strings of Resources.resx, shared by server and client.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Common.Properties
{
    using System.Globalization;
    using System.Resources;

    public static class Resources
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("QualaZo.Plugins.AlprAnalysisReports.Common.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string STE_HEADER_ALPRUNIT => ResourceManager.GetString("STE_HEADER_ALPRUNIT", Culture);

        public static string STE_HEADER_ALPRUNIT1 => ResourceManager.GetString("STE_HEADER_ALPRUNIT1", Culture);

        public static string STE_HEADER_ALPRUNIT2 => ResourceManager.GetString("STE_HEADER_ALPRUNIT2", Culture);

        public static string STE_HEADER_AVERAGESPEED => ResourceManager.GetString("STE_HEADER_AVERAGESPEED", Culture);

        public static string STE_HEADER_CONTEXTIMAGE => ResourceManager.GetString("STE_HEADER_CONTEXTIMAGE", Culture);

        public static string STE_HEADER_CONTEXTIMAGE1 => ResourceManager.GetString("STE_HEADER_CONTEXTIMAGE1", Culture);

        public static string STE_HEADER_CONTEXTIMAGE2 => ResourceManager.GetString("STE_HEADER_CONTEXTIMAGE2", Culture);

        public static string STE_HEADER_LICENSEPLATE => ResourceManager.GetString("STE_HEADER_LICENSEPLATE", Culture);

        public static string STE_HEADER_PLATEIMAGE => ResourceManager.GetString("STE_HEADER_PLATEIMAGE", Culture);

        public static string STE_HEADER_PLATEIMAGE1 => ResourceManager.GetString("STE_HEADER_PLATEIMAGE1", Culture);

        public static string STE_HEADER_PLATEIMAGE2 => ResourceManager.GetString("STE_HEADER_PLATEIMAGE2", Culture);

        public static string STE_HEADER_READ1ID => ResourceManager.GetString("STE_HEADER_READ1ID", Culture);

        public static string STE_HEADER_READ2ID => ResourceManager.GetString("STE_HEADER_READ2ID", Culture);

        public static string STE_HEADER_READID => ResourceManager.GetString("STE_HEADER_READID", Culture);

        public static string STE_HEADER_READTIMESTAMP => ResourceManager.GetString("STE_HEADER_READTIMESTAMP", Culture);

        public static string STE_HEADER_READTIMESTAMP1 => ResourceManager.GetString("STE_HEADER_READTIMESTAMP1", Culture);

        public static string STE_HEADER_READTIMESTAMP2 => ResourceManager.GetString("STE_HEADER_READTIMESTAMP2", Culture);

        public static string STE_HEADER_TARGETVEHICLE => ResourceManager.GetString("STE_HEADER_TARGETVEHICLE", Culture);

        public static string STE_HEADER_TOTALTIME => ResourceManager.GetString("STE_HEADER_TOTALTIME", Culture);

        public static string STE_HEADER_VEHICLECOLOR => ResourceManager.GetString("STE_HEADER_VEHICLECOLOR", Culture);

        public static string STE_HEADER_VEHICLEMAKE => ResourceManager.GetString("STE_HEADER_VEHICLEMAKE", Culture);

        public static string STE_HEADER_VEHICLETYPE => ResourceManager.GetString("STE_HEADER_VEHICLETYPE", Culture);

        public static string STE_LABEL_DISTANCE => ResourceManager.GetString("STE_LABEL_DISTANCE", Culture);

        public static string STE_LABEL_ENTRYLPRUNIT => ResourceManager.GetString("STE_LABEL_ENTRYLPRUNIT", Culture);

        public static string STE_LABEL_ERROR_LICENSEPLATEREQUIRED => ResourceManager.GetString("STE_LABEL_ERROR_LICENSEPLATEREQUIRED", Culture);

        public static string STE_LABEL_EXITLPRUNIT => ResourceManager.GetString("STE_LABEL_EXITLPRUNIT", Culture);

        public static string STE_LABEL_IMPERIAL => ResourceManager.GetString("STE_LABEL_IMPERIAL", Culture);

        public static string STE_LABEL_LICENSEPLATE => ResourceManager.GetString("STE_LABEL_LICENSEPLATE", Culture);

        public static string STE_LABEL_MEASUREMENT => ResourceManager.GetString("STE_LABEL_MEASUREMENT", Culture);

        public static string STE_LABEL_METRIC => ResourceManager.GetString("STE_LABEL_METRIC", Culture);

        public static string STE_LABEL_OCCURRENCES => ResourceManager.GetString("STE_LABEL_OCCURRENCES", Culture);

        public static string STE_LABEL_TIMEWINDOWINSECS => ResourceManager.GetString("STE_LABEL_TIMEWINDOWINSECS", Culture);

        public static string STE_TITLE_COHORTREPORTTILEVIEW => ResourceManager.GetString("STE_TITLE_COHORTREPORTTILEVIEW", Culture);

        public static string STE_TITLE_COHORT_REPORT => ResourceManager.GetString("STE_TITLE_COHORT_REPORT", Culture);

        public static string STE_TITLE_TIMEANDSPEED => ResourceManager.GetString("STE_TITLE_TIMEANDSPEED", Culture);

        public static string STE_TITLE_TIMEANDSPEED_REPORT => ResourceManager.GetString("STE_TITLE_TIMEANDSPEED_REPORT", Culture);
    }
}
