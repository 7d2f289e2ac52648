using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Globals
{
    /// <summary>
    /// The plug-in's report types, shared by the server that answers them and the client pages that
    /// ask for them.
    /// </summary>
    public static class PluginGlobals
    {
        public static readonly Guid CohortReportTypeGuid = new Guid("fdd59d8d-af16-45bd-96c0-effc88de0953");

        public static readonly Guid SpeedReportTypeGuid = new Guid("76a76e41-a1f0-4064-85ea-43ff2f6ef04e");
    }
}
