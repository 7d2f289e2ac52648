/*
 * The time-and-speed report's filter view: entry and exit units, distance and measurement, bound
 * to the filter view model, through whose FilterData the page's filter data goes both ways.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Views.Speed
{
    using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Speed;

    using Light.GuardClauses;

    /// <summary>
    /// The Speed report filters view.
    /// </summary>
    public partial class SpeedReportFiltersView
    {
        private readonly SpeedReportFiltersViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedReportFiltersView"/> class.
        /// </summary>
        public SpeedReportFiltersView(SpeedReportFiltersViewModel viewModel)
        {
            _viewModel = viewModel.MustNotBeNull(nameof(viewModel));
            InitializeComponent();
            DataContext = _viewModel;
        }

        /// <inheritdoc />
        public override string FilterData
        {
            get => _viewModel.FilterData;
            set => _viewModel.FilterData = value;
        }
    }
}
