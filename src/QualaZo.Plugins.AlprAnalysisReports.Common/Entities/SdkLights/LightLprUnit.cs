/*
 * A light copy of an SDK LPR unit: its guid, name and location.
 */
using System;
using Genetec.Sdk;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Entities.SdkLights
{
    public sealed class LightLprUnit : LightEntity
    {
        public LightLprUnit(Guid guid, string name, GeographicalLocation geographicalLocation)
            : base(guid, name)
        {
            GeographicalLocation = geographicalLocation;
        }

        public GeographicalLocation GeographicalLocation { get; }
    }
}
