/*
 * Stand-in for the platform SDK (not served): one activity-trail row as the platform's
 * activity-trails report shows it.
 */
using System;

namespace Genetec.Sdk
{
    /// <summary>
    /// Holds one activity-trail row as read-only values that are set only in the constructor, which
    /// copies each of its thirteen arguments into the property of the same name.
    /// </summary>
    public sealed class SecurityCenterActivityTrail
    {
        public SecurityCenterActivityTrail(
            Guid initiatorEntityId,
            EntityType initiatorEntityType,
            string initiatorEntityName,
            ActivityType activityType,
            string description,
            Guid impactedEntityId,
            string impactedEntityName,
            EntityType impactedEntityType,
            string initiatorMachineName,
            ApplicationType initiatorApplicationType,
            string initiatorApplicationVersion,
            DateTime timestamp,
            string initiatorEntityVersion)
        {
            InitiatorEntityId = initiatorEntityId;
            InitiatorEntityType = initiatorEntityType;
            InitiatorEntityName = initiatorEntityName;
            ActivityType = activityType;
            Description = description;
            ImpactedEntityId = impactedEntityId;
            ImpactedEntityName = impactedEntityName;
            ImpactedEntityType = impactedEntityType;
            InitiatorMachineName = initiatorMachineName;
            InitiatorApplicationType = initiatorApplicationType;
            InitiatorApplicationVersion = initiatorApplicationVersion;
            Timestamp = timestamp;
            InitiatorEntityVersion = initiatorEntityVersion;
        }

        public Guid InitiatorEntityId { get; }
        public EntityType InitiatorEntityType { get; }
        public string InitiatorEntityName { get; }
        public ActivityType ActivityType { get; }
        public string Description { get; }
        public Guid ImpactedEntityId { get; }
        public string ImpactedEntityName { get; }
        public EntityType ImpactedEntityType { get; }
        public string InitiatorMachineName { get; }
        public ApplicationType InitiatorApplicationType { get; }
        public string InitiatorApplicationVersion { get; }
        public DateTime Timestamp { get; }
        public string InitiatorEntityVersion { get; }
    }
}
