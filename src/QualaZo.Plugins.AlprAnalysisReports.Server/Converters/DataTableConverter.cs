/*
 * Maps each DataTable row to a new T by reflection: each public instance property with a
 * ColumnMapping attribute whose column exists gets that row's cell, other properties and database
 * nulls keep their defaults, and an empty table yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Light.GuardClauses;
using QualaZo.Plugins.AlprAnalysisReports.Server.Attributes;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Converters
{
    public sealed class DataTableConverter<T> : IDataTableConverter<T> where T : class
    {
        public IList<T> Convert(DataTable dataTable)
        {
            Check.MustNotBeNull(dataTable, nameof(dataTable));

            IList<T> data = new List<T>();
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (DataRow rowInstance in dataTable.Rows)
            {
                // T needs a public parameterless constructor, otherwise creation throws.
                T obj = Activator.CreateInstance<T>();

                foreach (PropertyInfo prop in properties)
                {
                    var columnMapping = (ColumnMappingAttribute)prop.GetCustomAttribute(typeof(ColumnMappingAttribute));
                    if (columnMapping != null && dataTable.Columns.Contains(columnMapping.Name))
                    {
                        // The cell is assigned without conversion, so its runtime type must match
                        // the property type; a database null leaves the property at its default.
                        var value = rowInstance[columnMapping.Name];
                        prop.SetValue(obj, value == DBNull.Value ? null : value);
                    }
                }

                data.Add(obj);
            }

            return data;
        }
    }
}
