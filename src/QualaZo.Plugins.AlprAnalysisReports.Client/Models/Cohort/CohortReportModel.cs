namespace QualaZo.Plugins.AlprAnalysisReports.Client.Models.Cohort
{
    using QualaZo.Plugins.AlprAnalysisReports.Client.Attributes;

    using Genetec.Sdk;

    using Resources = QualaZo.Plugins.AlprAnalysisReports.Common.Properties.Resources;

    /// <summary>
    /// Cohort report model.
    /// </summary>
    public sealed class CohortReportModel
    {
        /// <summary>
        /// Gets the indicator of the searched vehicle.
        /// </summary>
        [ReportModel(ReportFieldType.Boolean, nameof(Resources.STE_HEADER_TARGETVEHICLE), true)]
        public const string IsSearchedPlate = nameof(IsSearchedPlate);

        /// <summary>
        /// Gets the read identifier.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_READID), false)]
        public const string ReadId = nameof(ReadId);

        /// <summary>
        /// Gets the ALPR unit.
        /// </summary>
        [ReportModel(ReportFieldType.Guid, nameof(Resources.STE_HEADER_ALPRUNIT), true, true)]
        public const string AlprUnit = nameof(AlprUnit);
        /// <summary>
        /// Gets the license plate of the read.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_LICENSEPLATE), true)]
        public const string LicensePlate = nameof(LicensePlate);

        /// <summary>
        /// Gets the read timestamp.
        /// </summary>
        [ReportModel(ReportFieldType.Date, nameof(Resources.STE_HEADER_READTIMESTAMP), true)]
        public const string ReadTimestamp = nameof(ReadTimestamp);

        /// <summary>
        /// Gets the vehicle type.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_VEHICLETYPE), true)]
        public const string VehicleType = nameof(VehicleType);

        /// <summary>
        /// Gets the vehicle make.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_VEHICLEMAKE), true)]
        public const string VehicleMake = nameof(VehicleMake);

        /// <summary>
        /// Gets the vehicle color.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_VEHICLECOLOR), true)]
        public const string VehicleColor = nameof(VehicleColor);

        /// <summary>
        /// Gets the vehicle's context image.
        /// </summary>
        [ReportModel(ReportFieldType.Image, nameof(Resources.STE_HEADER_CONTEXTIMAGE), true)]
        public const string ContextImage = nameof(ContextImage);

        /// <summary>
        /// Gets the vehicle's plate image.
        /// </summary>
        [ReportModel(ReportFieldType.Image, nameof(Resources.STE_HEADER_PLATEIMAGE), true)]
        public const string PlateImage = nameof(PlateImage);
    }
}
