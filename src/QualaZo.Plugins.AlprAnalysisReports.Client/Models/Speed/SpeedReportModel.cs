namespace QualaZo.Plugins.AlprAnalysisReports.Client.Models.Speed
{
    using QualaZo.Plugins.AlprAnalysisReports.Client.Attributes;

    using Genetec.Sdk;

    using Resources = QualaZo.Plugins.AlprAnalysisReports.Common.Properties.Resources;

    /// <summary>
    /// Speed report model.
    /// </summary>
    public sealed class SpeedReportModel
    {
        /// <summary>
        /// Gets the name of the first ALPR unit.
        /// </summary>
        [ReportModel(ReportFieldType.Guid, nameof(Resources.STE_HEADER_ALPRUNIT1), true, true)]
        public const string AlprUnit1 = nameof(AlprUnit1);

        /// <summary>
        /// Gets the name of the second ALPR unit.
        /// </summary>
        [ReportModel(ReportFieldType.Guid, nameof(Resources.STE_HEADER_ALPRUNIT2), true)]
        public const string AlprUnit2 = nameof(AlprUnit2);

        /// <summary>
        /// Gets the identifier of the first read.
        /// </summary>
        [ReportModel(ReportFieldType.Guid, nameof(Resources.STE_HEADER_READ1ID), false)]
        public const string Read1Id = nameof(Read1Id);

        /// <summary>
        /// Gets the identifier of the second read.
        /// </summary>
        [ReportModel(ReportFieldType.Guid, nameof(Resources.STE_HEADER_READ2ID), false)]
        public const string Read2Id = nameof(Read2Id);

        /// <summary>
        /// Gets the license plate of the read.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_LICENSEPLATE), true)]
        public const string LicensePlate = nameof(LicensePlate);

        /// <summary>
        /// Gets the timestamp of the first read.
        /// </summary>
        [ReportModel(ReportFieldType.Date, nameof(Resources.STE_HEADER_READTIMESTAMP1), true)]
        public const string ReadTimestamp1 = nameof(ReadTimestamp1);

        /// <summary>
        /// Gets the timestamp of the second read.
        /// </summary>
        [ReportModel(ReportFieldType.Date, nameof(Resources.STE_HEADER_READTIMESTAMP2), true)]
        public const string ReadTimestamp2 = nameof(ReadTimestamp2);

        /// <summary>
        /// Gets the context image 1.
        /// </summary>
        [ReportModel(ReportFieldType.Image, nameof(Resources.STE_HEADER_CONTEXTIMAGE1), true)]
        public const string ContextImage1 = nameof(ContextImage1);

        /// <summary>
        /// Gets the context image 2.
        /// </summary>
        [ReportModel(ReportFieldType.Image, nameof(Resources.STE_HEADER_CONTEXTIMAGE2), true)]
        public const string ContextImage2 = nameof(ContextImage2);

        /// <summary>
        /// Gets the plate image 1.
        /// </summary>
        [ReportModel(ReportFieldType.Image, nameof(Resources.STE_HEADER_PLATEIMAGE1), true)]
        public const string PlateImage1 = nameof(PlateImage1);

        /// <summary>
        /// Gets the plate image 2.
        /// </summary>
        [ReportModel(ReportFieldType.Image, nameof(Resources.STE_HEADER_PLATEIMAGE2), true)]
        public const string PlateImage2 = nameof(PlateImage2);

        /// <summary>
        /// Gets the vehicle type.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_VEHICLETYPE), false)]
        public const string VehicleType = nameof(VehicleType);

        /// <summary>
        /// Gets the vehicle make.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_VEHICLEMAKE), false)]
        public const string VehicleMake = nameof(VehicleMake);

        /// <summary>
        /// Gets the vehicle color.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_VEHICLECOLOR), false)]
        public const string VehicleColor = nameof(VehicleColor);

        /// <summary>
        /// Gets the average speed.
        /// </summary>
        [ReportModel(ReportFieldType.String, nameof(Resources.STE_HEADER_AVERAGESPEED), true)]
        public const string AverageSpeed = nameof(AverageSpeed);

        /// <summary>
        /// Gets the total time.
        /// </summary>
        [ReportModel(ReportFieldType.Duration, nameof(Resources.STE_HEADER_TOTALTIME), true)]
        public const string TotalTime = nameof(TotalTime);
    }
}
