namespace QualaZo.Plugins.AlprAnalysisReports.Client.Views.Cohort
{
    /// <summary>
    /// The cohort tile: the read's context and plate images and its read info.
    /// </summary>
    public partial class CohortTileViewUI
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CohortTileViewUI"/> class.
        /// </summary>
        public CohortTileViewUI()
        {
            InitializeComponent();
        }
    }
}
