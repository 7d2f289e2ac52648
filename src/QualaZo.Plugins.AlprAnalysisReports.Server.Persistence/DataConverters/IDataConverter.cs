using QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.Data;

namespace QualaZo.Plugins.AlprAnalysisReports.Server.Persistence.DataConverters
{
    /// <summary>
    /// Converter to convert a business object to its corresponding data object.
    /// </summary>
    /// <typeparam name="TBusiness">The business type.</typeparam>
    public interface IDataConverter<TBusiness> where TBusiness : class
    {
        /// <summary>
        /// Converts the specified item from business to data.
        /// </summary>
        /// <param name="item">The item to convert.</param>
        /// <returns>The data value.</returns>
        BaseData ToData(TBusiness item);
    }
}
