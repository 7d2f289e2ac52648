/*
 * Pairs a localized display name with a SpeedFilterMeasurementType value, for use as one
 * selectable measurement in the speed filters, and raises PropertyChanged on every set so bindings
 * refresh.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Models.Speed
{
    using QualaZo.Plugins.AlprAnalysisReports.Client.Core;
    using QualaZo.Plugins.AlprAnalysisReports.Common.Enums;

    /// <summary>
    /// Represents a measurement containing display name and value.
    /// </summary>
    public sealed class SpeedFilterMeasurementModel : BaseViewModel
    {
        private string _displayName;
        private SpeedFilterMeasurementType _value;

        /// <summary>
        /// Gets or sets the localized measurement display name.
        /// </summary>
        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                // CallerMemberName supplies "DisplayName" as the property name. The event fires
                // even when the same value is assigned again.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the measurement value.
        /// </summary>
        public SpeedFilterMeasurementType Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged();
            }
        }
    }
}
