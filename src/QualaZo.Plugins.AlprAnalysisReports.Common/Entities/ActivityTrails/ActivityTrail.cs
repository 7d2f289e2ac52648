/*
 * One report run as the plug-in's database keeps it: who ran it and a description of the report
 * and its filter. Stored in the table named after this type; Id and CreatedOn are set by the
 * database side and read back.
 */
using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Entities.ActivityTrails
{
    public sealed class ActivityTrail
    {
        public long Id { get; set; }

        public DateTime CreatedOn { get; set; }

        public Guid InitiatorEntityId { get; set; }

        public string InitiatorEntityName { get; set; }

        public string Description { get; set; }
    }
}
