namespace QualaZo.Plugins.AlprAnalysisReports.Client.Views.Speed
{
    /// <summary>
    /// The speed tile: both reads' context and plate images, the read info, the average speed and
    /// the total time.
    /// </summary>
    public partial class SpeedTileViewUI
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedTileViewUI"/> class.
        /// </summary>
        public SpeedTileViewUI()
        {
            InitializeComponent();
        }
    }
}
