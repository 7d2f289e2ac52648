using System;
using System.Reflection;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Helpers
{
    public static class ResourcesHelper
    {
        /// <summary>
        /// Reads the string that a strongly typed resources class holds under the given key, or null
        /// when the class has no such resource.
        /// </summary>
        public static string RetrieveResourceValue(Type resourcesType, string key)
        {
            var property = resourcesType.GetProperty(key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return property?.GetValue(null) as string;
        }
    }
}
