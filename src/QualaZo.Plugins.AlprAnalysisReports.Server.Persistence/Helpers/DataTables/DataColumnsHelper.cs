/*
 * Caches the name and type of every public property for each record type, so repeated DataTable
 * builds skip reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers.DataTables
{
    public static class DataColumnsHelper
    {
        private static readonly ConcurrentDictionary<Type, IList<FieldNameAndType>> ColumnNamesAndTypesByDataType =
            new ConcurrentDictionary<Type, IList<FieldNameAndType>>();

        public static IList<FieldNameAndType> GetDataColumns(Type dataType)
        {
            if (ColumnNamesAndTypesByDataType.ContainsKey(dataType))
            {
                return ColumnNamesAndTypesByDataType[dataType];
            }

            // Parameterless GetProperties also returns public static properties.
            var columns = new List<FieldNameAndType>(dataType.GetProperties().Select(info => new FieldNameAndType(info.Name, info.PropertyType)));

            // Two threads can both miss the check and build a list. GetOrAdd keeps the first one
            // stored, so all callers share that instance and must not modify it.
            return ColumnNamesAndTypesByDataType.GetOrAdd(dataType, columns);
        }
    }
}
