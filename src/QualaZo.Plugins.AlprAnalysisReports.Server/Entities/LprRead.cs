/*
 * Describes one plate read as mapped from a database result table: each property names its source
 * column, and DataTableConverter copies matching cells into a new instance per row, so the column
 * "Plate" lands in LicensePlate.
 */
using System;
using System.Linq.Expressions;
using QualaZo.Plugins.AlprAnalysisReports.Server.Attributes;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Data;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Entities
{
    public sealed class LprRead
    {
        [ColumnMapping("ReadId")]
        public Guid Id { get; set; }
        
        [ColumnMapping("Plate")]
        public string LicensePlate { get; set; }
        
        [ColumnMapping("UnitId")]
        public Guid LprUnitId { get; set; }
        
        [ColumnMapping("TimestampUtc")]
        public DateTime Timestamp { get; set; }
        
        [ColumnMapping("PlateState")]
        public string PlateState { get; set; }

        /// <summary>
        /// Both image properties must receive byte arrays or database nulls, because the mapper
        /// assigns cell values without any conversion.
        /// </summary>
        [ColumnMapping("ContextThumbnailImage")]
        public byte[] ContextThumbnailImage { get; set; }

        [ColumnMapping("LprThumbnailImage")]
        public byte[] PlateThumbnailImage { get; set; }

        [ColumnMapping("AttributesXml")]
        public string AttributesXml { get; set; }
    }
}
