/*
 * Backs the cohort tile view. Given tile content, it fetches that read by id from the engine
 * service, overwrites the content's context and plate images with the fetched ones, and builds a
 * read-info line from the plate and plate state. It then publishes the content as Model. The async
 * lookup is awaited synchronously through Result, with a 2000 ms timeout passed to the service. A
 * missing timestamp, a null result or any exception is logged and leaves the content's existing
 * images and read info untouched, and Model is still assigned.
 */
using System.Text;
using QualaZo.Plugins.AlprAnalysisReports.Client.Core;
using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Cohort;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Cohort
{
    /// <summary>
    /// The Cohort Report Tile View model.
    /// </summary>
    public sealed class CohortTileViewModel : BaseViewModel
    {
        /// <summary>
        /// Timeout in milliseconds handed to RetrieveReadDataByIdAsync for each read lookup.
        /// </summary>
        private const ushort ReadByIdReportTimeoutInMilliSec = 2000;

        private readonly IEngineService _engineService;
        private readonly LoggerWrapper _logger;
        private CohortTileContent _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="CohortTileViewModel"/> class.
        /// </summary>
        /// <param name="engineService">The engine service.</param>
        /// <param name="logger">The logger.</param>
        public CohortTileViewModel(IEngineService engineService, LoggerWrapper logger)
        {
            _engineService = engineService.MustNotBeNull(nameof(engineService));
            _logger = logger.MustNotBeNull(nameof(logger));
        }

        /// <summary>
        /// Content of the tile.
        /// </summary>
        public CohortTileContent Model
        {
            get => _model;
            set
            {
                _model = value;
                OnPropertyChanged(nameof(Model));
            }
        }

        /// <summary>
        /// Updates the context.
        /// </summary>
        /// <param name="content">The content.</param>
        public void UpdateContext(CohortTileContent content)
        {
            // Content is enriched before it is assigned, so the Model notification fires once with
            // the final images. A failed enrichment still ends with the content assigned.
            FillUpContentWithFullImagesAndAdditionalInfo(content.MustNotBeNull(nameof(content)));
            Model = content;
        }

        private void FillUpContentWithFullImagesAndAdditionalInfo(CohortTileContent content)
        {
            // If no timestamp is available, we can't retrieve the read.
            if (!content.Timestamp.HasValue)
            {
                _logger.TraceWarning($"Timestamp is unavailable for the read {content.ReadId}. Can't update the images to full res.");
                return;
            }

            try
            {
                // Result blocks the calling thread until the task finishes. A fault inside the
                // task surfaces as an AggregateException, which the catch below handles.
                var readByIdReportResult = _engineService.RetrieveReadDataByIdAsync(content.AlprUnit, content.ReadId, content.Timestamp.Value, ReadByIdReportTimeoutInMilliSec).Result;

                if (readByIdReportResult == null)
                {
                    _logger.TraceWarning($"No read found for {content.ReadId}. Can't update the images to full res.");
                    return;
                }

                // These assignments replace the images the content builder took from the report
                // row.
                content.ContextImage = ReadDataHelper.GetContextImage(readByIdReportResult);
                content.LprImage = ReadDataHelper.GetLprImage(readByIdReportResult);

                // Update the read info with the plate state.
                string plateState = ReadDataHelper.GetPlateState(readByIdReportResult);
                // For example, plate ABC123 with state QC gives "ABC123, QC", and ABC123 with an
                // empty state gives "ABC123".
                content.ReadInfo = BuildReadInfo(content.LicensePlate, plateState);
            }
            catch (System.Exception ex)
            {
                _logger.TraceError(ex, $"An error occurred while retrieving read {content.ReadId}. Can't update the images to full res.");
            }
        }

        private string BuildReadInfo(string licensePlate, string plateState)
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.Append(licensePlate);
            // The state and its separator are appended only when the state is non-empty, so no
            // trailing comma appears.
            if (!string.IsNullOrEmpty(plateState))
            {
                stringBuilder.Append(", ").Append(plateState);
            }

            return stringBuilder.ToString();
        }
    }
}
