/*
 * A light copy of an SDK entity: its guid and name only.
 */
using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Entities.SdkLights
{
    public class LightEntity
    {
        public LightEntity(Guid guid, string name)
        {
            Guid = guid;
            Name = name;
        }

        public Guid Guid { get; }

        public string Name { get; }
    }
}
