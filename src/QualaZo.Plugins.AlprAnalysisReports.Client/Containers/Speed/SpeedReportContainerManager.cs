/*
 * Owns a single container that is built in the constructor by SpeedReportContainerInitializer. It
 * resolves the filters view and the engine service from that container. Disposing the manager
 * disposes the container, along with the disposable components Autofac tracked in it.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Speed
{
    using System;

    using Autofac;

    using QualaZo.Plugins.AlprAnalysisReports.Client.Views.Speed;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Services;

    using Genetec.Sdk.Workspace.Pages;

    /// <summary>
    /// Represents the Inversion of control container manager for the Speed report.
    /// </summary>
    public sealed class SpeedReportContainerManager : IDisposable
    {
        private readonly IContainer _container;

        /// <summary>
        /// Creates an instance of <see cref="SpeedReportContainerManager"/>.
        /// </summary>
        public SpeedReportContainerManager()
        {
            _container = SpeedReportContainerInitializer.Initialize();
        }

        /// <summary>
        /// Resolves the Speed report filter view.
        /// </summary>
        public ReportFilter ResolveSpeedReportFiltersView()
        {
            // Returns a new view on every call, because the view has no shared lifetime.
            return _container.Resolve<SpeedReportFiltersView>();
        }

        /// <summary>
        /// Resolves the Speed report engine service.
        /// </summary>
        public IEngineService ResolveEngineService()
        {
            // Returns the same instance for the container's lifetime, because it is registered as
            // a single instance.
            return _container.Resolve<IEngineService>();
        }

        /// <summary>
        /// Releases the IoC container instance.
        /// </summary>
        public void Dispose()
        {
            // After this, resolving from the container throws ObjectDisposedException.
            _container?.Dispose();
        }
    }
}
