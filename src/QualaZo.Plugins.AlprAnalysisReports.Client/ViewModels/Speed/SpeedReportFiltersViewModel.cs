/*
 * Holds the time-and-speed report's filter inputs for binding: the entry and exit LPR units,
 * chosen among the engine's LPR units, the distance between them and its measurement. FilterData
 * is the JSON of a SpeedReportFiltersDto. Writing it first loads every LPR unit of the system into
 * the engine's cache and lists them; then null or empty resets the defaults, and JSON pushes each
 * value back through the public setters. Failures are logged and shown in an error message box
 * rather than thrown, as the cohort filters do.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Genetec.Sdk;
using Newtonsoft.Json;
using QualaZo.Plugins.AlprAnalysisReports.Client.Core;
using QualaZo.Plugins.AlprAnalysisReports.Client.Models.Speed;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.SdkLights;
using QualaZo.Plugins.AlprAnalysisReports.Common.Enums;
using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;
using QualaZo.Plugins.AlprAnalysisReports.Common.Services;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Speed
{
    /// <summary>
    /// The Speed report filters view model.
    /// </summary>
    public sealed class SpeedReportFiltersViewModel : BaseViewModel
    {
        private readonly IEngineService _engineService;
        private readonly LoggerWrapper _logger;

        private Guid _entryLprUnitId;
        private Guid _exitLprUnitId;
        private double _distance;
        private SpeedFilterMeasurementType _measurementType;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedReportFiltersViewModel"/> class.
        /// </summary>
        public SpeedReportFiltersViewModel(IEngineService engineService, LoggerWrapper logger)
        {
            _engineService = engineService.MustNotBeNull(nameof(engineService));
            _logger = logger.MustNotBeNull(nameof(logger));
        }

        /// <summary>
        /// Gets the LPR units to choose the entry and exit units from.
        /// </summary>
        public ObservableCollection<LightLprUnit> LprUnits { get; } = new ObservableCollection<LightLprUnit>();

        /// <summary>
        /// Gets the measurements to choose from, with their localized names.
        /// </summary>
        public IList<SpeedFilterMeasurementModel> Measurements { get; } = new List<SpeedFilterMeasurementModel>
        {
            new SpeedFilterMeasurementModel { DisplayName = Resources.STE_LABEL_METRIC, Value = SpeedFilterMeasurementType.Metric },
            new SpeedFilterMeasurementModel { DisplayName = Resources.STE_LABEL_IMPERIAL, Value = SpeedFilterMeasurementType.Imperial },
        };

        /// <summary>
        /// Gets or sets the LPR unit where passages start.
        /// </summary>
        public Guid EntryLprUnitId
        {
            get => _entryLprUnitId;
            set
            {
                _entryLprUnitId = value;
                OnPropertyChanged(nameof(EntryLprUnitId));
            }
        }

        /// <summary>
        /// Gets or sets the LPR unit where passages end.
        /// </summary>
        public Guid ExitLprUnitId
        {
            get => _exitLprUnitId;
            set
            {
                _exitLprUnitId = value;
                OnPropertyChanged(nameof(ExitLprUnitId));
            }
        }

        /// <summary>
        /// Gets or sets the distance between the entry and exit units, in the measurement's unit.
        /// </summary>
        public double Distance
        {
            get => _distance;
            set
            {
                _distance = value;
                OnPropertyChanged(nameof(Distance));
            }
        }

        /// <summary>
        /// Gets or sets the measurement of the distance and of the average speed.
        /// </summary>
        public SpeedFilterMeasurementType MeasurementType
        {
            get => _measurementType;
            set
            {
                _measurementType = value;
                OnPropertyChanged(nameof(MeasurementType));
            }
        }

        /// <summary>
        /// Gets or sets the filter data.
        /// </summary>
        public string FilterData
        {
            get => SerializeFilterData();
            set => DeserializeFilterData(value);
        }

        private string SerializeFilterData()
        {
            try
            {
                return JsonConvert.SerializeObject(new SpeedReportFiltersDto
                {
                    EntryLprUnitId = EntryLprUnitId,
                    ExitLprUnitId = ExitLprUnitId,
                    Distance = Distance,
                    MeasurementType = MeasurementType,
                });
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Could not serialize the filter data.");
                MessageBox.Show(ex.Message ?? string.Empty, "Could not serialize the filter data.", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }

        private void DeserializeFilterData(string value)
        {
            try
            {
                _engineService.FillUpCacheForEntityTypeAsync(EntityType.LprUnit).GetAwaiter().GetResult();
                LprUnits.Clear();
                foreach (var lprUnit in _engineService.GetLightLprUnits())
                {
                    LprUnits.Add(lprUnit);
                }

                // Null or empty input resets to the defaults: no units, a distance of 1, metric.
                var speedFilters = string.IsNullOrEmpty(value)
                    ? new SpeedReportFiltersDto { Distance = 1 }
                    : JsonConvert.DeserializeObject<SpeedReportFiltersDto>(value);

                EntryLprUnitId = speedFilters.EntryLprUnitId;
                ExitLprUnitId = speedFilters.ExitLprUnitId;
                Distance = speedFilters.Distance;
                MeasurementType = speedFilters.MeasurementType;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Could not deserialize the filter data.");
                MessageBox.Show(ex.Message ?? string.Empty, "Could not deserialize the filter data.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
