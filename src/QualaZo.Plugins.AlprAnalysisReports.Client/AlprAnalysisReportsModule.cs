/*
 * The workspace module that the platform's client loads. On load it hooks the client assembly
 * resolver, then registers the cohort and speed report pages, and initializes both tile view
 * builders and both content builders with the workspace before registering them; on unload it
 * undoes that in reverse.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client
{
    using System.Collections.Generic;

    using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;
    using QualaZo.Plugins.AlprAnalysisReports.Client.Pages.Cohort;
    using QualaZo.Plugins.AlprAnalysisReports.Client.Pages.Speed;
    using QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort;
    using QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed;

    using Genetec.Sdk.Workspace;
    using Genetec.Sdk.Workspace.Modules;

    /// <summary>
    /// The ALPR analysis reports client module.
    /// </summary>
    public sealed class AlprAnalysisReportsModule : Module
    {
        private readonly List<Component> _components = new List<Component>();
        private ClientAssemblyResolver _assemblyResolver;

        /// <inheritdoc />
        public override void Load()
        {
            _assemblyResolver = new ClientAssemblyResolver();
            _assemblyResolver.Hook();

            Workspace.Pages.Register<CohortAnalysisReportPage>();
            Workspace.Pages.Register<SpeedAnalysisReportPage>();

            _components.Add(new CohortTileViewBuilder());
            _components.Add(new SpeedTileViewBuilder());
            _components.Add(new CohortTileContentBuilder());
            _components.Add(new SpeedTileContentBuilder());
            foreach (var component in _components)
            {
                component.Initialize(Workspace);
                Workspace.Components.Register(component);
            }
        }

        /// <inheritdoc />
        public override void Unload()
        {
            _components.ForEach(Workspace.Components.Unregister);
            _components.Clear();

            Workspace.Pages.Unregister<SpeedAnalysisReportPage>();
            Workspace.Pages.Unregister<CohortAnalysisReportPage>();

            _assemblyResolver?.Unhook();
        }
    }
}
