/*
 * Backs the speed tile view, as CohortTileViewModel backs the cohort tile, for both reads of a
 * passage: each read is fetched by id from the engine service and its full context and plate
 * images replace the content's images 1 or 2, and the read info is built from the plate and the
 * plate state. A missing timestamp, a null result or any exception is logged and leaves that
 * read's images untouched, and Model is still assigned.
 */
using System;
using System.Data;
using QualaZo.Plugins.AlprAnalysisReports.Client.Core;
using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;
using QualaZo.Plugins.AlprAnalysisReports.Client.Tiles.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Speed
{
    /// <summary>
    /// The Speed Report Tile View model.
    /// </summary>
    public sealed class SpeedTileViewModel : BaseViewModel
    {
        /// <summary>
        /// Timeout in milliseconds handed to RetrieveReadDataByIdAsync for each read lookup.
        /// </summary>
        private const ushort ReadByIdReportTimeoutInMilliSec = 2000;

        private readonly IEngineService _engineService;
        private readonly LoggerWrapper _logger;
        private SpeedTileContent _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedTileViewModel"/> class.
        /// </summary>
        public SpeedTileViewModel(IEngineService engineService, LoggerWrapper logger)
        {
            _engineService = engineService.MustNotBeNull(nameof(engineService));
            _logger = logger.MustNotBeNull(nameof(logger));
        }

        /// <summary>
        /// Content of the tile.
        /// </summary>
        public SpeedTileContent Model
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
        public void UpdateContext(SpeedTileContent content)
        {
            content.MustNotBeNull(nameof(content));

            var plateState1 = FillUpWithFullImages(content.AlprUnit1, content.Read1Id, content.Timestamp1, read =>
            {
                content.ContextImage1 = ReadDataHelper.GetContextImage(read);
                content.LprImage1 = ReadDataHelper.GetLprImage(read);
            });
            var plateState2 = FillUpWithFullImages(content.AlprUnit2, content.Read2Id, content.Timestamp2, read =>
            {
                content.ContextImage2 = ReadDataHelper.GetContextImage(read);
                content.LprImage2 = ReadDataHelper.GetLprImage(read);
            });

            var plateState = plateState1 ?? plateState2;
            if (plateState != null)
            {
                // For example, plate ABC123 with state QC gives "ABC123, QC".
                content.ReadInfo = string.IsNullOrEmpty(plateState) ? content.LicensePlate : $"{content.LicensePlate}, {plateState}";
            }

            Model = content;
        }

        /// <summary>
        /// Fetches one read and hands it to setImages; returns its plate state, or null when the read
        /// could not be had.
        /// </summary>
        private string FillUpWithFullImages(Guid alprUnit, Guid readId, DateTime? timestamp, Action<DataTable> setImages)
        {
            if (!timestamp.HasValue)
            {
                _logger.TraceWarning($"Timestamp is unavailable for the read {readId}. Can't update the images to full res.");
                return null;
            }

            try
            {
                var readByIdReportResult = _engineService.RetrieveReadDataByIdAsync(alprUnit, readId, timestamp.Value, ReadByIdReportTimeoutInMilliSec).Result;
                if (readByIdReportResult == null)
                {
                    _logger.TraceWarning($"No read found for {readId}. Can't update the images to full res.");
                    return null;
                }

                setImages(readByIdReportResult);
                return ReadDataHelper.GetPlateState(readByIdReportResult);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, $"An error occurred while retrieving read {readId}. Can't update the images to full res.");
                return null;
            }
        }
    }
}
