/*
 * Defines the time-and-speed report page. Report columns come from SpeedReportModel. The custom
 * filter view and the engine service come from a container manager that the page owns and
 * disposes. Tiles and the time range filter are enabled, while charts and the entity filter are
 * off. The engine service gets a callback for the SDK instead of the SDK itself, so Workspace.Sdk
 * is read only when the callback runs, not during construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Client.Models.Speed;
using Genetec.Sdk;
using Genetec.Sdk.Workspace.Pages;
using Genetec.Sdk.Workspace.Pages.Contents;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Pages.Speed
{
    /// <summary>
    /// Provides the speed report page.
    /// </summary>
    [Page(typeof(SpeedAnalysisReportPageDescriptor))]
    public sealed class SpeedAnalysisReportPage : ReportPage, IDisposable
    {
        private readonly SpeedReportContainerManager _containerManager;

        ///<inheritdoc/>
        public override List<ReportField> Fields { get; } = ReportFieldsHelper.RetrieveReportFields<SpeedReportModel>().ToList();


        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedAnalysisReportPage"/> class.
        /// </summary>
        public SpeedAnalysisReportPage()
        {
            _containerManager = new SpeedReportContainerManager();

            _containerManager.ResolveEngineService().LazyInitialize(GetEngine);

            // Resolved once here. CustomFilter is get-only, so the page keeps the same filter view
            // for its lifetime.
            CustomFilter = _containerManager.ResolveSpeedReportFiltersView();
        }

        ///<inheritdoc/>
        public override bool SupportsTiles => true;

        ///<inheritdoc/>
        public override bool SupportsCharts => false;

        ///<inheritdoc/>
        protected override bool DisplayEntityFilter => false;

        ///<inheritdoc/>
        protected override bool DisplayTimeRangeFilter => true;

        ///<inheritdoc/>
        protected override ReportFilter CustomFilter { get; }
        
        ///<inheritdoc/>
        public void Dispose()
        {
            _containerManager?.Dispose();
        }

        private IEngine GetEngine()
        {
            // Read at call time, so it returns whatever SDK the workspace holds at that moment.
            return Workspace.Sdk;
        }
    }
}
