/*
 * One row of the cohort report: a read of a plate seen with the searched plate, or of the searched
 * plate itself. The property names are the report's column names.
 */
using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Entities.Cohort
{
    public sealed class ReadAssociation
    {
        public ReadAssociation(
            Guid readId,
            Guid alprUnit,
            string licensePlate,
            DateTime readTimestamp,
            string vehicleColor,
            string vehicleMake,
            string vehicleType,
            byte[] contextImage,
            byte[] plateImage,
            bool isSearchedPlate)
        {
            ReadId = readId;
            AlprUnit = alprUnit;
            LicensePlate = licensePlate;
            ReadTimestamp = readTimestamp;
            VehicleColor = vehicleColor;
            VehicleMake = vehicleMake;
            VehicleType = vehicleType;
            ContextImage = contextImage;
            PlateImage = plateImage;
            IsSearchedPlate = isSearchedPlate;
        }

        public Guid ReadId { get; }

        public Guid AlprUnit { get; }

        public string LicensePlate { get; }

        public DateTime ReadTimestamp { get; }

        public string VehicleColor { get; }

        public string VehicleMake { get; }

        /// <summary>The vehicle's model.</summary>
        public string VehicleType { get; }

        public byte[] ContextImage { get; }

        public byte[] PlateImage { get; }

        public bool IsSearchedPlate { get; }
    }
}
