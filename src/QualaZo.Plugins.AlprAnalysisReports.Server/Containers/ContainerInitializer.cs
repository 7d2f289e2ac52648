/*
 * Builds the Autofac container in one pass: it gathers the server assembly and the referenced
 * server assemblies, then registers logging, converters, data services, handlers and services.
 * Converters and services are found by scanning those assemblies, while handlers, the database
 * manager and the engine service are registered by explicit type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Genetec.Sdk.Diagnostics.Logging.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using QualaZo.Plugins.AlprAnalysisReports.Server.Converters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Database;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataConverters;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataServices;
using QualaZo.Plugins.AlprAnalysisReports.Server.Handlers;
using QualaZo.Plugins.AlprAnalysisReports.Server.Services.Persistence;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Containers
{
    public static class ContainerInitializer
    {
        /// <summary>
        /// Dependency injection method.
        /// </summary>
        public static IContainer Initialize(Func<Logger> getLogger)
        {
            ContainerBuilder builder = new ContainerBuilder();

            // The trailing comma matches only the assembly whose simple name is exactly this,
            // because FullName continues with a comma; First throws if no such assembly is loaded.
            const string serverAssemblyDetectStr = "QualaZo.Plugins.AlprAnalysisReports.Server,";
            Assembly serverAssembly = AppDomain.CurrentDomain
                .GetAssemblies()
                .First(assembly => assembly.FullName.StartsWith(serverAssemblyDetectStr));
            // Loads the referenced assemblies that share the server name prefix, so their types
            // are scanned as well.
            List<Assembly> referencedAssemblies = Assembly.GetExecutingAssembly()
                .GetReferencedAssemblies()
                .Where(assembly => assembly.FullName.StartsWith("QualaZo.Plugins.AlprAnalysisReports.Server")
                                   && !assembly.FullName.Equals(serverAssemblyDetectStr))
                .Select(Assembly.Load)
                .ToList();
            referencedAssemblies.Insert(0, serverAssembly);
            Assembly[] assemblies = referencedAssemblies.ToArray();

            // Contextual logging.
            RegisterLogger(builder, getLogger);

            // Registers any class that should be converted from Plugin -> SDK or vice versa.
            RegisterConverters(builder, assemblies);

            // Registers any services that deals with data.
            RegisterDataServices(builder);

            // Registers any PluginEvent handlers.
            RegisterHandlers(builder);

            // Registers any services that takes care of a specific method's workload.
            RegisterServices(builder, assemblies);

            return builder.Build();
        }

        private static ContainerBuilder RegisterLogger(this ContainerBuilder builder, Func<Logger> getLogger)
        {
            // getLogger runs lazily on the first resolve of Logger, and only once; LoggerWrapper
            // wraps that same Logger.
            builder.Register(context => getLogger()).As<Logger>().SingleInstance();
            builder.Register(context => new LoggerWrapper(context.Resolve<Logger>())).AsSelf().SingleInstance();
            return builder;
        }

        private static ContainerBuilder RegisterConverters(this ContainerBuilder builder, Assembly[] assemblies)
        {
            // Open generic registration: each closed DataTableConverter<T> becomes its own single
            // instance, shared by everything that resolves IDataTableConverter<T>.
            builder.RegisterGeneric(typeof(DataTableConverter<>))
                .As(typeof(IDataTableConverter<>))
                .SingleInstance();

            // Each concrete class closing IConverter<,> is registered under all its interfaces,
            // and a new instance is made per resolve because no lifetime is set.
            builder.RegisterAssemblyTypes(assemblies)
                .AsClosedTypesOf(typeof(IConverter<,>))
                .AsImplementedInterfaces();

            builder.RegisterAssemblyTypes(assemblies)
                   .AsClosedTypesOf(typeof(IDataConverter<>))
                   .AsImplementedInterfaces();

            return builder;
        }

        private static ContainerBuilder RegisterHandlers(this ContainerBuilder builder)
        {
            // Both handlers are single instances, so a parameter passed at resolve, such as the
            // plugin Guid, takes effect only on the first resolve.
            builder.RegisterType<CustomQueryHandler>().As<ICustomQueryHandler>().SingleInstance();
            builder.RegisterType<ActivityTrailsQueryHandler>().As<IActivityTrailsQueryHandler>().SingleInstance();

            return builder;
        }

        private static ContainerBuilder RegisterServices(this ContainerBuilder builder, Assembly[] assemblies)
        {
            // For any interface that is already registered, such as IEngineService,
            // PreserveExistingDefaults below keeps this earlier registration as the default.
            builder.RegisterType<EngineService>()
                   .As<IEngineService>()
                   .SingleInstance();

            // Register all remaining services.
            builder.RegisterAssemblyTypes(assemblies) 
                   .Where(t => t.Name.EndsWith("Service")) 
                   .AsImplementedInterfaces() 
                   .PreserveExistingDefaults();

            return builder;
        }

        private static ContainerBuilder RegisterDataServices(this ContainerBuilder builder)
        {
            // One instance serves both as PluginDatabaseManager and as the SDK DatabaseManager.
            builder.RegisterType<PluginDatabaseManager>()
                .AsSelf()
                .As<Genetec.Sdk.Plugin.DatabaseManager>()
                .SingleInstance();

            // The generic data, query and command services get a new instance per resolve, one
            // closed type per entity.
            builder.RegisterGeneric(typeof(DataService<>)).As(typeof(IDataService<>));
            builder.RegisterGeneric(typeof(QueryService<>)).As(typeof(IQueryService<>));
            builder.RegisterGeneric(typeof(CommandService<>)).As(typeof(ICommandService<>));
            
            return builder;
        }
    }
}
