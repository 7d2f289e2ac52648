/*
 * Names the result-table column that a property is filled from; the guard rejects null or empty
 * names at construction.
 */
using System;
using Light.GuardClauses;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Attributes
{
    public sealed class ColumnMappingAttribute : Attribute
    {
        public ColumnMappingAttribute(string name)
        {
            Name = Check.MustNotBeNullOrEmpty(name, nameof(name));
        }

        public string Name { get; }
    }
}
