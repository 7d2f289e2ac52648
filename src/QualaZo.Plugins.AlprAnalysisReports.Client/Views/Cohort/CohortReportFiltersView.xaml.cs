/*
 * The cohort report's filter view: plate, occurrences and time window, bound to the filter view
 * model, through whose FilterData the page's filter data goes both ways.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Views.Cohort
{
    using QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Cohort;

    using Light.GuardClauses;

    /// <summary>
    /// The Cohort report filters view.
    /// </summary>
    public partial class CohortReportFiltersView
    {
        private readonly CohortReportFiltersViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CohortReportFiltersView"/> class.
        /// </summary>
        public CohortReportFiltersView(CohortReportFiltersViewModel viewModel)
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
