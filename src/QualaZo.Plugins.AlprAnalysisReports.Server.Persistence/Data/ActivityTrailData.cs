/*
 * Activity log record. All three added fields are ReadOnly, so BuildSetClause updates only the
 * inherited ModifiedOn.
 */
using System;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Data
{
    public sealed class ActivityTrailData : BaseData
    {
        [ReadOnly]
        public Guid InitiatorEntityId { get; set; }

        [ReadOnly]
        public string InitiatorEntityName { get; set; }

        [ReadOnly]
        public string Description { get; set; }
    }
}
