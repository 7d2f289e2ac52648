/*
 * Adds the cohort tile's registrations to a builder that the caller supplies and builds, so unlike
 * the report initializer it neither builds nor returns a container. The logger, its wrapper and
 * the engine service are shared singletons. The tile view, its UI and its view model are created
 * fresh on each resolve. A Func<CohortTileView> delegate is also registered, so consumers can
 * create tile views on demand.
 */
using System;

using Autofac;

using QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Client.Views.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;

using Genetec.Sdk.Diagnostics.Logging.Core;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Cohort;

/// <summary>
/// Dependency injection container initializer for Cohort Analysis Report tile
/// </summary>
public static class CohortTileContainerInitializer
{
    /// <summary>
    /// Registers the tile's dependencies in the given container builder.
    /// </summary>
    public static void Initialize(ContainerBuilder builder)
    {
        // Class logger.
        builder.Register(_ => Logger.CreateClassLogger(typeof(CohortTileViewBuilder)))
               .AsSelf()
               .SingleInstance();

        // Logger wrapper.
        builder.Register(context => new LoggerWrapper(context.Resolve<Logger>()))
               .AsSelf()
               .SingleInstance();

        // Engine service.
        builder.RegisterType<EngineService>()
               .As<IEngineService>()
               .SingleInstance();

        // These three types have no lifetime set, so each resolve builds a new instance.
        builder.RegisterType<CohortTileViewUI>()
               .AsSelf();

        builder.RegisterType<CohortTileViewModel>()
               .AsSelf();

        builder.RegisterType<CohortTileView>()
               .AsSelf();

        // The context passed to this lambda is valid only during the lambda's own call. Resolving
        // IComponentContext gives a context that stays usable later, when the returned delegate
        // runs.
        builder.Register(context =>
        {
            var localContext = context.Resolve<IComponentContext>();

            // Each call of this delegate resolves a new CohortTileView from the captured context.
            return new Func<CohortTileView>(() => localContext.Resolve<CohortTileView>());
        });

        // The factory has no lifetime set, so each resolve also yields a new factory.
        builder.RegisterType<CohortTileViewFactory>()
               .AsSelf();
    }
}
