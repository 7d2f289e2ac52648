/*
 * Registers the time-and-speed tile with the workspace. At construction it builds its own Autofac
 * container and resolves the view factory and engine service from it. It creates views with
 * overlay placement on demand and claims only tiles whose content is a SpeedTileContent. The
 * engine service receives the SDK later, in Initialize.
 */
using Autofac;
using Genetec.Sdk.Workspace.Components;
using Genetec.Sdk.Workspace.Components.TileView;
using Light.GuardClauses;
using System;
using QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed
{
    /// <summary>
    /// Speed report tile view
    /// </summary>
    public sealed class SpeedTileViewBuilder : TileViewBuilder
    {
        private readonly SpeedTileViewFactory _viewFactory;
        private readonly IEngineService _engineService;

        /// <summary>
        /// The identifier.
        /// </summary>
        public static Guid Id => new Guid("{6E25B6E8-4B9D-4008-9A3D-AA8B2E6A9B5D}");

        /// <inheritdoc />
        public override string Name => Resources.STE_TITLE_TIMEANDSPEED;

        /// <inheritdoc />
        public override Guid UniqueId => Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedTileViewBuilder"/> class.
        /// </summary>
        public SpeedTileViewBuilder()
        {
            // Each builder instance gets a separate container. Only the two resolved services are
            // kept, not the container itself.
            var containerBuilder = new ContainerBuilder();
            SpeedTileContainerInitializer.Initialize(containerBuilder);
            var container = containerBuilder.Build();
            _viewFactory = container.Resolve<SpeedTileViewFactory>();
            _engineService = container.Resolve<IEngineService>();
        }

        /// <inheritdoc />
        public override TileView CreateView()
        {
            var view = _viewFactory.CreateView();
            view.Placement = Placement.Overlay;
            return view;
        }

        ///<inheritdoc/>
        public override bool IsSupported(TilePluginContext context)
        {
            // MustNotBeNull throws for a null context. Any other content type returns false.
            return context.MustNotBeNull(nameof(context)).Content is SpeedTileContent;
        }

        ///<inheritdoc/>
        protected override void Initialize()
        {
            base.Initialize();
            // Runs after base initialization, which is when Workspace.Sdk is read and handed to
            // the engine service.
            _engineService.Initialize(Workspace.Sdk);
        }
    }
}
