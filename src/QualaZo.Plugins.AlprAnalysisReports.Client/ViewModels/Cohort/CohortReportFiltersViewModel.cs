/*
 * Holds the cohort report's three filter inputs for binding: the target plate, the minimum
 * occurrences and the time window in seconds. It converts them to and from a JSON string through
 * FilterData. Reading FilterData serializes the current values into a CohortReportFiltersDto.
 * Writing it either resets the defaults for null or empty input, or deserializes the JSON and
 * pushes each value back through the public setters, so change notifications and plate validation
 * run. Serialization and deserialization failures are logged and shown in an error message box
 * rather than thrown to the caller.
 */
using System;
using System.Windows;
using Newtonsoft.Json;
using QualaZo.Plugins.AlprAnalysisReports.Client.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Core;
using QualaZo.Plugins.AlprAnalysisReports.Common.Dto;
using Light.GuardClauses;
using QualaZo.Plugins.AlprAnalysisReports.Common.Properties;

namespace QualaZo.Plugins.AlprAnalysisReports.Client.ViewModels.Cohort
{
    /// <summary>
    /// The Cohort report filters view model.
    /// </summary>
    public sealed class CohortReportFiltersViewModel : BaseViewModelWithValidation
    {
        /// <summary>
        /// Used only by the two JSON paths to record failures.
        /// </summary>
        private readonly LoggerWrapper _logger;

        private string _licensePlate;
        private int _occurrences;
        private int _timeWindowInSecs;

        /// <summary>
        /// Initializes a new instance of the <see cref="CohortReportFiltersViewModel"/> class.
        /// </summary>
        public CohortReportFiltersViewModel(LoggerWrapper logger)
        {
            _logger = logger.MustNotBeNull(nameof(logger));
        }

        /// <summary>
        /// Gets or sets the targeted License plate.
        /// </summary>
        public string LicensePlate
        {
            get => _licensePlate;

            set
            {
                _licensePlate = value;
                // The field is stored before validation so ValidateLicensePlate sees the new
                // plate. Unlike the other two setters, this one goes through ValidateProperty
                // instead of calling OnPropertyChanged directly.
                ValidateProperty(ValidateLicensePlate, nameof(LicensePlate));
            }
        }

        /// <summary>
        /// Gets or sets the minimum number of occurrences for a license plate to be considered as a cohort.
        /// </summary>
        public int Occurrences
        {
            get => _occurrences;

            set
            {
                _occurrences = value;
                OnPropertyChanged(nameof(Occurrences));
            }
        }

        /// <summary>
        /// Gets or sets the time window in seconds to search for cohorts.
        /// </summary>
        public int TimeWindowInSecs
        {
            get => _timeWindowInSecs;

            set
            {
                _timeWindowInSecs = value;
                OnPropertyChanged(nameof(TimeWindowInSecs));
            }
        }

        /// <summary>
        /// Gets or sets the filter data.
        /// </summary>
        public string FilterData
        {
            // Each read builds a fresh JSON string from the current property values. Nothing is
            // cached, so a read after any setter already reflects that change.
            get => SerializeFilterData();
            set => DeserializeFilterData(value);
        }

        private string SerializeFilterData()
        {
            try
            {
                return JsonConvert.SerializeObject(new CohortReportFiltersDto(LicensePlate, Occurrences, TimeWindowInSecs));
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Could not serialize the filter data.");
                MessageBox.Show(ex.Message ?? string.Empty, "Could not serialize the filter data.", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Reached only after a caught exception, so FilterData yields null whenever
            // serialization fails.
            return null;
        }

        private void DeserializeFilterData(string value)
        {
            // Null or empty input resets to the defaults: an empty plate, 2 occurrences and a
            // 1-second window.
            if (string.IsNullOrEmpty(value))
            {
                // An empty plate fails ValidateLicensePlate at once, so a reset form starts with
                // the plate-required error.
                LicensePlate = string.Empty;
                Occurrences = 2;
                TimeWindowInSecs = 1;

                return;
            }

            try
            {
                // Newtonsoft returns null for the JSON text null. The next line then throws a
                // NullReferenceException, which the catch below reports.
                var cohortFilters = JsonConvert.DeserializeObject<CohortReportFiltersDto>(value);

                // Assigning through the properties instead of the fields raises change
                // notifications for bound views and validates the plate.
                LicensePlate = cohortFilters.LicensePlate;
                Occurrences = cohortFilters.Occurrences;
                TimeWindowInSecs = cohortFilters.TimeWindowInSecs;
            }
            catch (Exception ex)
            {
                // Nothing is rethrown. When parsing fails, the previous filter values stay in
                // place.
                _logger.TraceError(ex, "Could not deserialize the filter data.");
                MessageBox.Show(ex.Message ?? string.Empty, "Could not deserialize the filter data.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private string ValidateLicensePlate()
        {
            // Null or whitespace-only plates produce the localized required message. A non-empty
            // plate returns null, meaning no error.
            return string.IsNullOrWhiteSpace(LicensePlate) ? Resources.STE_LABEL_ERROR_LICENSEPLATEREQUIRED : null;
        }
    }
}
