/*
 * Holds the plate-text constants LegacyNoPlate and NoPlate as compile-time strings.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Server.Globals
{
    public static class AlprGlobals
    {
        public const string LegacyNoPlate = "NOPLATE";
        public const string NoPlate = "-";
    }
}
