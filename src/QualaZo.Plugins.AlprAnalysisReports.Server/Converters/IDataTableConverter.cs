/*
 * Contract for turning every row of a DataTable into a typed object; the container resolves any
 * closed form to DataTableConverter<T>.
 */
using System.Collections.Generic;
using System.Data;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Converters
{
    public interface IDataTableConverter<T> where T : class
    {
        /// <param name="dataTable"> The <see cref="DataTable"/> to convert from. </param>
        /// <returns> A collection of <see cref="T"/> from the specified <see cref="DataTable"/>. </returns>
        IList<T> Convert(DataTable dataTable);
    }
}
