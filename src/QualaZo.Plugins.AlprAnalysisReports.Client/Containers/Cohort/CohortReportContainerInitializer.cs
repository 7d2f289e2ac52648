/*
 * Builds a standalone Autofac container for the cohort report's filter UI. Initialize chains two
 * extension methods on a single builder and builds it once, so every registration must be added
 * before Build. The logger and its wrapper are shared singletons, while the filter view and its
 * view model are created fresh on each resolve.
 */
using Autofac;

using QualaZo.Plugins.AlprAnalysisReports.Client.Pages.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Client.Views.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;

using Genetec.Sdk.Diagnostics.Logging.Core;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Cohort;

/// <summary>
/// Dependency injection container initializer for Cohort Report
/// </summary>
public static class CohortReportContainerInitializer
{
    /// <summary>
    /// Initializes and builds the DI container.
    /// </summary>
    public static IContainer Initialize()
    {
        var builder = new ContainerBuilder();

        builder
            .RegisterLogger()
            .RegisterConfigPage();

        return builder.Build();
    }

    private static ContainerBuilder RegisterLogger(this ContainerBuilder builder)
    {
        // The logger's class category is the report page type, not the filter view, so log entries
        // from this container are grouped under the page.
        builder.Register(_ => Logger.CreateClassLogger(typeof(CohortAnalysisReportPage)))
               .AsSelf()
               .SingleInstance();

        // The wrapper resolves Logger from this same container, so the Logger registration above
        // is required. Both are singletons, so every consumer shares one wrapper.
        builder.Register(context => new LoggerWrapper(context.Resolve<Logger>()))
               .AsSelf()
               .SingleInstance();

        return builder;
    }

    private static ContainerBuilder RegisterConfigPage(this ContainerBuilder builder)
    {
        // No lifetime is set on either type, so Autofac builds a new instance per resolve and
        // injects the singleton loggers into it.
        builder.RegisterType<CohortReportFiltersViewModel>()
               .AsSelf();

        builder.RegisterType<CohortReportFiltersView>()
               .AsSelf();

        return builder;
    }
}
