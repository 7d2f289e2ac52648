/*
 * Owns the Autofac container for the plugin: the constructor builds it through
 * ContainerInitializer, callers get the root objects they need through the Resolve methods, and
 * Dispose releases the container together with the disposable instances it created.
 */
using System;
using Autofac;
using Genetec.Sdk.Diagnostics.Logging.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Database;
using Genetec.Sdk.Plugin;
using QualaZo.Plugins.AlprAnalysisReports.Server.Handlers;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Containers
{
    /// <summary>
    /// Hides the <see cref="IContainer"/> from the outside world, and in doing so provides some encapsulation.
    /// </summary>
    public sealed class ContainerManager : IDisposable
    {
        private readonly IContainer _container;
        
        public ContainerManager(Func<Logger> getLogger)
        {
            _container = ContainerInitializer.Initialize(getLogger);
        }

        /// <summary>
        /// Resolves the concrete PluginDatabaseManager, which is the same single instance
        /// registered as the SDK DatabaseManager.
        /// </summary>
        public DatabaseManager ResolveDatabaseManager() => _container.Resolve<PluginDatabaseManager>();
        public IEngineService ResolveEngineService() => _container.Resolve<IEngineService>();
        public LoggerWrapper ResolveLoggerWrapper() => _container.Resolve<LoggerWrapper>();
        /// <summary>
        /// The Guid reaches the handler constructor as a typed parameter, but because the handlers
        /// are single instances, only the first call's Guid is used.
        /// </summary>
        public ICustomQueryHandler ResolveCustomQueryHandler(Guid pluginGuid) => _container.Resolve<ICustomQueryHandler>(new TypedParameter(typeof(Guid), pluginGuid));
        public IActivityTrailsQueryHandler ResolveActivityTrailsQueryHandler(Guid pluginGuid) => _container.Resolve<IActivityTrailsQueryHandler>(new TypedParameter(typeof(Guid), pluginGuid));

        public void Dispose() => _container.Dispose();
    }
}
