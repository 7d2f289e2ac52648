/*
 * Registers the cohort tile with the workspace. At construction it builds a private Autofac
 * container and resolves the view factory and engine service from it. It creates views with
 * overlay placement and accepts only tiles carrying CohortTileContent. The engine service receives
 * the SDK later, in Initialize, and the tile view model uses it for read lookups.
 */
using Autofac;
using Genetec.Sdk.Workspace.Components;
using Genetec.Sdk.Workspace.Components.TileView;
using Light.GuardClauses;
using System;
using QualaZo.Plugins.AlprAnalysisReports.Client.Containers.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort
{
    /// <summary>
    /// Cohort report tile view
    /// </summary>
    public sealed class CohortTileViewBuilder : TileViewBuilder
    {
        private readonly CohortTileViewFactory _viewFactory;
        private readonly IEngineService _engineService;

        /// <summary>
        /// The identifier.
        /// </summary>
        public static Guid Id => new Guid("{D1DD660B-E65E-4DDD-9F13-B51E93DD2612}");

        /// <inheritdoc />
        public override string Name => Resources.STE_TITLE_COHORTREPORTTILEVIEW;

        /// <inheritdoc />
        public override Guid UniqueId => Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="CohortTileViewBuilder"/> class.
        /// </summary>
        public CohortTileViewBuilder()
        {
            // Each builder instance gets a separate container. Only the two resolved services are
            // kept, not the container itself.
            var containerBuilder = new ContainerBuilder();
            CohortTileContainerInitializer.Initialize(containerBuilder);
            var container = containerBuilder.Build();
            _viewFactory = container.Resolve<CohortTileViewFactory>();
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
            return context.MustNotBeNull(nameof(context)).Content is CohortTileContent;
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
