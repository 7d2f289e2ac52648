/*
 * Hosts the speed tile UI with its view model as the DataContext. It forwards each tile update
 * whose content is a SpeedTileContent to that view model.
 */
using Genetec.Sdk.Workspace.Components;
using Genetec.Sdk.Workspace.Components.TileView;
using Light.GuardClauses;
using QualaZo.Plugins.AlprAnalysisReports.Client.Views.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Speed;
using System.Windows;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed
{
    /// <summary>
    /// Tile view implementation for the speed report. 
    /// </summary>
    public sealed class SpeedTileView : TileView
    {
        private readonly SpeedTileViewUI _view;
        private readonly SpeedTileViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedTileView"/> class.
        /// </summary>
        /// <param name="viewUi">The view.</param>
        /// <param name="viewModel">The view model.</param>
        public SpeedTileView(SpeedTileViewUI viewUi, SpeedTileViewModel viewModel)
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
            // Updates carrying any other content type are ignored, and whatever was last shown
            // remains.
            if (context.Content is SpeedTileContent content)
            {
                _viewModel.UpdateContext(content);
            }
        }
    }
}
