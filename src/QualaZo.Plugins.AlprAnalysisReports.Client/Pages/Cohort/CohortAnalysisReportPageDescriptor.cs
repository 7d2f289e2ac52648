namespace QualaZo.Plugins.AlprAnalysisReports.Client.Pages.Cohort
{
    using System;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;

    using Genetec.Sdk;
    using Genetec.Sdk.Workspace.Pages;

    using Resources = QualaZo.Plugins.AlprAnalysisReports.Client.Properties.Resources;

    /// <summary>
    /// Cohort report page descriptor.
    /// </summary>
    public sealed class CohortAnalysisReportPageDescriptor : PageDescriptor
    {
        #region Properties

        /// <inheritdoc cref="PageDescriptor"/>
        public override string Name => Common.Properties.Resources.STE_TITLE_COHORT_REPORT;

        /// <inheritdoc cref="PageDescriptor"/>
        public override Guid Type => PluginGlobals.CohortReportTypeGuid;

        /// <inheritdoc cref="PageDescriptor"/>
        public override Guid CategoryId => new Guid("{789E8929-5211-47bc-B834-2F27513D332C}");

        /// <inheritdoc cref="PageDescriptor"/>
        public override TaskIconColor IconColor => TaskIconColor.Blue;

        /// <inheritdoc cref="PageDescriptor"/>
        public override ImageSource Icon => BitmapHelper.ConvertFromBitmapToSource(Resources.Report_cohort_32);

        /// <inheritdoc cref="PageDescriptor"/>
        public override ImageSource Thumbnail => BitmapHelper.ConvertFromBitmapToSource(Resources.report_cohort_256);
        #endregion

        #region Methods

        /// <inheritdoc cref="PageDescriptor"/>
        public override bool HasPrivilege() =>
            m_sdk.IsConnected && m_sdk.SecurityManager.IsPrivilegeGranted(SdkPrivilege.PlateReadsReport);
        #endregion
    }
}
