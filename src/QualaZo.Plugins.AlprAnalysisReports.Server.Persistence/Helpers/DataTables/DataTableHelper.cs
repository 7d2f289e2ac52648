/*
 * Builds DataTables whose columns mirror chosen properties of a record type, filling one row per
 * object, with column metadata shared through DataColumnsHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Helpers.DataTables
{
    public static class DataTableHelper
    {
        /// <summary>
        /// Applies no attribute filtering, unlike BuildInsertPropertiesNames.
        /// </summary>
        public static IList<string> BuildPropertiesNames(Type type)
        {
            return type
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(info => info.Name)
                .ToList();
        }

        /// <summary>
        /// Columns come from T rather than from the first item, so an empty list gives a table with
        /// columns and no rows.
        /// </summary>
        public static DataTable CreateDataTable<T>(IList<object> allData, IList<string> propertiesNames)
            where T : class
        {
            var dataTable = new DataTable();

            var dataColumns = DataColumnsHelper.GetDataColumns(typeof(T))
                .Where(nameAndType => propertiesNames.Contains(nameAndType.Name))
                .ToList();

            // Columns.
            AddColumnsToDataTable(dataTable, dataColumns);

            // Rows.
            foreach (var data in allData)
            {
                AddRowToDataTable(dataTable, data, dataColumns);
            }

            return dataTable;
        }

        public static void AddColumnsToDataTable(
            DataTable dataTable,
            IList<FieldNameAndType> fieldNamesAndTypes)
        {
            foreach (var fieldNameAndType in fieldNamesAndTypes)
            {
                // A DataTable column cannot be Nullable<T>, so it takes T and holds DBNull for null.
                dataTable.Columns.Add(fieldNameAndType.Name, Nullable.GetUnderlyingType(fieldNameAndType.Type) ?? fieldNameAndType.Type);
            }
        }

        public static void AddRowToDataTable(
            DataTable dataTable,
            object model,
            IList<FieldNameAndType> dataColumns)
        {
            // NewRow gives a row with the table's schema, and the row joins the table only at
            // Rows.Add.
            var dataRow = dataTable.NewRow();
            var type = model.GetType();

            foreach (var columnNameAndType in dataColumns)
            {
                // Looks each property up on the model's runtime type. A column with no matching
                // property keeps its default value.
                var prop = type.GetProperty(columnNameAndType.Name);

                if (prop != null)
                {
                    dataRow[columnNameAndType.Name] = prop.GetValue(model) ?? DBNull.Value;
                }
            }

            dataTable.Rows.Add(dataRow);
        }
    }
}
