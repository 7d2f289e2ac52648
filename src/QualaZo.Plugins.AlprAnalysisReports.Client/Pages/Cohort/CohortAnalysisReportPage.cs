/*
 * Sets up a report task page whose columns come from the public constant fields of
 * CohortReportModel, read through ReportFieldsHelper. The page is limited to LprUnit entities and
 * shows entity and time range filters, supports tiles and has no charts. The custom filter view is
 * resolved once from a new CohortReportContainerManager when the page is constructed. Serialize
 * and Deserialize carry no data, so none of this page's configuration goes through those hooks.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Pages.Cohort
{
    using System.Collections.Generic;
    using System.Linq;

    using QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Cohort;
    using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;
    using QualaZo.Plugins.AlprAnalysisReports.Client.Models.Cohort;

    using Genetec.Sdk;
    using Genetec.Sdk.Workspace.Pages;

    /// <summary>
    /// Represents the page that displays the configuration to generate Cohort Analysis Reports.
    /// </summary>
    [Page(typeof(CohortAnalysisReportPageDescriptor))]
    public sealed class CohortAnalysisReportPage : ReportPage
    {
        #region Properties

        /// <inheritdoc cref="ReportPage"/>
        public override List<ReportField> Fields { get; } = ReportFieldsHelper.RetrieveReportFields<CohortReportModel>().ToList();

        /// <inheritdoc cref="ReportPage"/>
        protected override List<EntityType> EntityTypes { get; } = new List<EntityType>
        {
            EntityType.LprUnit
        };

        /// <inheritdoc cref="ReportPage"/>
        public override bool SupportsTiles => true;

        /// <inheritdoc cref="ReportPage"/>
        public override bool SupportsCharts => false;

        /// <inheritdoc cref="ReportPage"/>
        protected override bool DisplayEntityFilter => true;

        /// <inheritdoc cref="ReportPage"/>
        protected override bool DisplayTimeRangeFilter => true;

        /// <inheritdoc cref="ReportPage"/>
        protected override ReportFilter CustomFilter { get; }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of <see cref="CohortAnalysisReportPage"/>.
        /// </summary>
        public CohortAnalysisReportPage()
        {
            // The manager is only used here to resolve the filter view once. CustomFilter is
            // get-only, so this constructor is the only place it can be set.
            var containerManager = new CohortReportContainerManager();
            CustomFilter = containerManager.ResolveCohortReportFiltersView();
        }
        #endregion

        #region Exposed Methods

        /// <inheritdoc cref="ReportPage"/>
        protected override byte[] Serialize()
        {
            // Returning null pairs with the empty Deserialize below: the page writes no data and
            // ignores any data it is given.
            return null;
        }

        /// <inheritdoc cref="ReportPage"/>
        protected override void Deserialize(byte[] data)
        {
        }
        #endregion
    }
}
