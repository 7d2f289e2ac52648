/*
 * Hosts the cohort tile UI with its view model as the DataContext. It passes each tile update
 * whose content is a CohortTileContent to the view model, which fetches full images before
 * publishing it.
 */
using Genetec.Sdk.Workspace.Components;
using Genetec.Sdk.Workspace.Components.TileView;
using Light.GuardClauses;
using QualaZo.Plugins.AlprAnalysisReports.Client.Views.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Cohort;
using System.Windows;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort
{
    /// <summary>
    /// Tile view implementation for the cohort report. 
    /// </summary>
    public sealed class CohortTileView : TileView
    {
        private readonly CohortTileViewUI _view;
        private readonly CohortTileViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CohortTileView"/> class.
        /// </summary>
        /// <param name="viewUi">The view.</param>
        /// <param name="viewModel">The view model.</param>
        public CohortTileView(CohortTileViewUI viewUi, CohortTileViewModel viewModel)
        {
            _view = viewUi.MustNotBeNull(nameof(viewUi));
            _viewModel = viewModel.MustNotBeNull(nameof(viewModel));
            // Set once in the constructor, so the UI stays bound to this view model for the view's
            // whole lifetime.
            _view.DataContext = _viewModel;
        }

        /// <summary>
        /// Gets the UI that realizes the view.
        /// </summary>
        public override UIElement View => _view;

        /// <inheritdoc />
        public override void Update(TilePluginContext context)
        {
            // Updates carrying any other content type are ignored, and the last content stays on
            // screen.
            if (context.Content is CohortTileContent content)
            {
                // This call blocks while the view model waits for the read lookup, for up to its
                // timeout.
                _viewModel.UpdateContext(content);
            }
        }
    }
}
