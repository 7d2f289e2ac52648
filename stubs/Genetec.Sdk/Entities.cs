/*
 * Stand-in for the platform SDK (not served): the entities that the stand-in engine holds.
 */
using System;

namespace Genetec.Sdk
{
    /// <summary>Where an entity stands; the plug-in only carries it along.</summary>
    public sealed class GeographicalLocation
    {
    }
}

namespace Genetec.Sdk.Entities
{
    public class Entity
    {
        public Entity(Guid guid, string name, EntityType entityType)
        {
            Guid = guid;
            Name = name;
            EntityType = entityType;
        }

        public Guid Guid { get; }

        public string Name { get; }

        public EntityType EntityType { get; }
    }

    public class LprUnit : Entity
    {
        public LprUnit(Guid guid, string name)
            : base(guid, name, EntityType.LprUnit)
        {
        }

        public GeographicalLocation GeographicalLocation { get; set; }
    }

    public class Role : Entity
    {
        public Role(Guid guid, string name)
            : base(guid, name, EntityType.Role)
        {
        }

        public string SpecificConfiguration { get; set; }
    }
}
