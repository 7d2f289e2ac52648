/*
 * Owns one cohort report container, built once in the constructor, and hands out the filter view
 * through it as the SDK's ReportFilter base type.
 */
using Autofac;

using QualaZo.Plugins.AlprAnalysisReports.Client.Views.Cohort;

using Genetec.Sdk.Workspace.Pages;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Cohort;

/// <summary>
/// Container that specifies dependencies between AlprAnalysisReports Client's classes
/// </summary>
public sealed class CohortReportContainerManager
{
    private readonly IContainer _container;

    public CohortReportContainerManager()
    {
        _container = CohortReportContainerInitializer.Initialize();
    }

    /// <summary>
    /// Resolve <see cref="ReportFilter"/> implementation
    /// </summary>
    public ReportFilter ResolveCohortReportFiltersView()
    {
        // Each call returns a new filter view, because the view has no lifetime set, but all views
        // share the container's singleton loggers.
        return _container.Resolve<CohortReportFiltersView>();
    }
}
