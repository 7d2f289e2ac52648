/*
 * Turns an ActivityTrail into the ActivityTrailData row that DataService writes, copying
 * like-named properties with Mapster.
 */
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.ActivityTrails;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Data;
using Light.GuardClauses;
using Mapster;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataConverters
{
    public class ActivityTrailConverter : IDataConverter<ActivityTrail>
    {
        public BaseData ToData(ActivityTrail item)
        {
            // A null item throws here, before any mapping happens.
            return item.MustNotBeNull().Adapt<ActivityTrailData>();
        }
    }
}
