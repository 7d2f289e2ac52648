/*
 * Turns a plugin ActivityTrailData record into the SDK's SecurityCenterActivityTrail, taking only
 * the initiator id and name, the description and the creation time from the model. Every other
 * constructor argument is a fixed value, so every trail produced has the same activity and
 * application types and empty impacted-entity, machine and version fields.
 */
using System;
using Genetec.Sdk;
using QualaZo.Plugins.AlprAnalysisReports.Common.Entities.ActivityTrails;
using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Data;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Converters
{
    public class ActivityTrailsConverter : IConverter<ActivityTrailData, SecurityCenterActivityTrail>
    {
        /// <summary>
        /// Both entity types are the enum's zero value.
        /// </summary>
        private const EntityType InitiatorEntityType = default(EntityType);
        private const EntityType ImpactedEntityType = default(EntityType);
        private const ActivityType ActivityTrailActivityType = (ActivityType)14;

        private static readonly Guid ImpactedEntityId = Guid.Empty;
        private static readonly string ImpactedEntityName = string.Empty;
        private static readonly string InitiatorMachineName = string.Empty;
        private static readonly string InitiatorApplicationVersion = string.Empty;
        private static readonly string InitiatorEntityVersion = string.Empty;

        public SecurityCenterActivityTrail Convert(ActivityTrailData model)
        {
            // The arguments are positional and must follow the SDK constructor's order; a null
            // model throws NullReferenceException at the first property read.
            return new SecurityCenterActivityTrail(
                model.InitiatorEntityId,
                InitiatorEntityType,
                model.InitiatorEntityName,
                ActivityTrailActivityType,
                model.Description,
                ImpactedEntityId,
                ImpactedEntityName,
                ImpactedEntityType,
                InitiatorMachineName,
                (ApplicationType)5,
                InitiatorApplicationVersion,
                model.CreatedOn,
                InitiatorEntityVersion
            );
        }
    }
}
