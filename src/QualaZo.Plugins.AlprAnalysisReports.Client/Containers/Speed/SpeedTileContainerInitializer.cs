/*
 * Adds the speed tile registrations to a builder owned by the caller, who builds the container. It
 * registers the logger and its wrapper, the engine service, the tile view types, a delegate that
 * creates tile views, and the view factory.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Speed
{
    using System;

    using Autofac;

    using QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed;
    using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Speed;
    using QualaZo.Plugins.AlprAnalysisReports.Client.Views.Speed;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Services;

    using Genetec.Sdk.Diagnostics.Logging.Core;

    /// <summary>
    /// Handles the Speed tile container initialization.
    /// </summary>
    public static class SpeedTileContainerInitializer
    {
        #region Methods

        /// <summary>
        /// Initializes the speed tile container elements into the provided builder.
        /// </summary>
        public static void Initialize(ContainerBuilder builder)
        {
            // The logger is named after SpeedTileViewBuilder and shared as one instance per
            // container.
            builder.Register(_ => Logger.CreateClassLogger(typeof(SpeedTileViewBuilder))).AsSelf().SingleInstance();
            builder.Register(context => new LoggerWrapper(context.Resolve<Logger>())).AsSelf().SingleInstance();
            builder.RegisterType<EngineService>().As<IEngineService>().SingleInstance();
            builder.RegisterType<SpeedTileViewUI>().AsSelf();
            builder.RegisterType<SpeedTileViewModel>().AsSelf();
            builder.RegisterType<SpeedTileView>().AsSelf();
            // The context passed into a registration lambda must not be kept beyond that lambda,
            // so a lasting IComponentContext is resolved for the returned Func to capture.
            builder.Register(context =>
            {
                var iocContext = context.Resolve<IComponentContext>();
                // Every call of the delegate resolves a new SpeedTileView, because the view has
                // the default per-resolve lifetime.
                return new Func<SpeedTileView>(() => iocContext.Resolve<SpeedTileView>());
            });
            // No lifetime is given, so each resolve creates a new factory.
            builder.RegisterType<SpeedTileViewFactory>().AsSelf();
        }
        #endregion
    }
}
