/*
 * Contract for one-way conversion from one reference type to another; the in modifier makes the
 * source type contravariant.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Server.Converters
{
    public interface IConverter<in TSource, TDestination> where TSource : class where TDestination : class
    {
        /// <param name="source"> The source of conversion. </param>
        /// <returns> A <see cref="TDestination"/> object. </returns>
        TDestination Convert(TSource source);
    }
}
