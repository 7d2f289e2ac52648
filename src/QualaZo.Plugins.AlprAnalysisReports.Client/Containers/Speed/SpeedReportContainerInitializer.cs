/*
 * Builds the Autofac container for the speed report. Chained extension methods on one builder
 * register the logger and its wrapper, the engine service, and the filters view and view model,
 * and then the container is built and returned. SpeedReportContainerManager calls this and owns
 * the result.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Speed
{
    using Autofac;

    using QualaZo.Plugins.AlprAnalysisReports.Client.Pages.Speed;
    using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Speed;
    using QualaZo.Plugins.AlprAnalysisReports.Client.Views.Speed;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Services;

    using Genetec.Sdk.Diagnostics.Logging.Core;

    /// <summary>
    /// Handles the Speed report container initialization.
    /// </summary>
    public static class SpeedReportContainerInitializer
    {
        #region Methods

        /// <summary>
        /// Builds the Speed report container.
        /// </summary>
        /// <returns>The built container.</returns>
        public static IContainer Initialize()
        {
            var builder = new ContainerBuilder();

            // Each extension returns the same builder so the calls can chain. No service is
            // registered twice, so the order does not change what resolves.
            builder
                .RegisterLogger()
                .RegisterServices()
                .RegisterConfigPage();

            return builder.Build();
        }

        /// <summary>
        /// Registers the logger.
        /// </summary>
        /// <returns>The builder instance.</returns>
        private static ContainerBuilder RegisterLogger(this ContainerBuilder builder)
        {
            // The logger is named after SpeedAnalysisReportPage and shared as one instance per
            // container.
            builder.Register(_ => Logger.CreateClassLogger(typeof(SpeedAnalysisReportPage))).AsSelf().SingleInstance();
            // The wrapper receives that same singleton Logger from this container.
            builder.Register(context => new LoggerWrapper(context.Resolve<Logger>())).AsSelf().SingleInstance();

            return builder;
        }

        /// <summary>
        /// Registers the services.
        /// </summary>
        /// <returns>The builder instance.</returns>
        private static ContainerBuilder RegisterServices(this ContainerBuilder builder)
        {
            // There is one EngineService per container, so anything it needs must also be
            // registered here.
            builder.RegisterType<EngineService>().As<IEngineService>().SingleInstance();

            return builder;
        }

        /// <summary>
        /// Registers speed config page.
        /// </summary>
        /// <returns>The builder instance.</returns>
        private static ContainerBuilder RegisterConfigPage(this ContainerBuilder builder)
        {
            // No lifetime is given, so Autofac creates a new view model and view on every resolve.
            builder.RegisterType<SpeedReportFiltersViewModel>().AsSelf();
            builder.RegisterType<SpeedReportFiltersView>().AsSelf();

            return builder;
        }
        #endregion
    }
}
