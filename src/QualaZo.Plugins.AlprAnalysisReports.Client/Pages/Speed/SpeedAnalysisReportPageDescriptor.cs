using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Client.Properties;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
using System;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Genetec.Sdk;
using Genetec.Sdk.Workspace.Pages;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Pages.Speed
{
    /// <summary>
    /// Provides the speed report page descriptor.
    /// </summary>
    public sealed class SpeedAnalysisReportPageDescriptor : PageDescriptor
    {
        /// <inheritdoc />
        public override string Name => QualaZo.Plugins.AlprAnalysisReports.Common.Properties.Resources.STE_TITLE_TIMEANDSPEED_REPORT;

        /// <inheritdoc />
        public override Guid Type => PluginGlobals.SpeedReportTypeGuid;

        /// <inheritdoc />
        public override Guid CategoryId => new Guid("{789E8929-5211-47bc-B834-2F27513D332C}");

        /// <inheritdoc />
        public override TaskIconColor IconColor => TaskIconColor.Yellow;

        /// <inheritdoc />
        public override ImageSource Icon => BitmapHelper.ConvertFromBitmapToSource(Resources.Report_speed_32);

        /// <inheritdoc />
        public override ImageSource Thumbnail => BitmapHelper.ConvertFromBitmapToSource(Resources.report_speed_256);

        /// <inheritdoc />
        public override bool HasPrivilege() => m_sdk.IsConnected && m_sdk.SecurityManager.IsPrivilegeGranted(SdkPrivilege.PlateReadsReport);
    }
}
