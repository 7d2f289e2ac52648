/*
 * Holds a property's name and CLR type, the cached column description used when DataTables are
 * built.
 */
using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers.DataTables
{
    public class FieldNameAndType
    {
        public FieldNameAndType(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public Type Type { get; }
    }
}
