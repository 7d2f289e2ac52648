/*
 * Marker attribute with no members; it matters only to code that reads it.
 */
using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Core
{
    public class ReadOnlyAttribute : Attribute
    {
    }
}
