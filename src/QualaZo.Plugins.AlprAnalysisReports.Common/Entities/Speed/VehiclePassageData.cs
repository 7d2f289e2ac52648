/*
 * One row of the time-and-speed report: a plate read at the entry unit (1) and then at the exit
 * unit (2). The property names are the report's column names.
 */
using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Entities.Speed
{
    public sealed class VehiclePassageData
    {
        public Guid AlprUnit1 { get; set; }

        public Guid AlprUnit2 { get; set; }

        public Guid Read1Id { get; set; }

        public Guid Read2Id { get; set; }

        public string LicensePlate { get; set; }

        public DateTime ReadTimestamp1 { get; set; }

        public DateTime ReadTimestamp2 { get; set; }

        public byte[] ContextImage1 { get; set; }

        public byte[] ContextImage2 { get; set; }

        public byte[] PlateImage1 { get; set; }

        public byte[] PlateImage2 { get; set; }

        /// <summary>The vehicle's model.</summary>
        public string VehicleType { get; set; }

        public string VehicleMake { get; set; }

        public string VehicleColor { get; set; }

        /// <summary>Display text with its unit, such as "90 km/h".</summary>
        public string AverageSpeed { get; set; }

        public TimeSpan TotalTime { get; set; }
    }
}
