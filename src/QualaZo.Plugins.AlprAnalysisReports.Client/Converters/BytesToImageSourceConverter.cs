/*
 * Binds image bytes to a WPF Image through BitmapHelper: no bytes give the helper's blank image.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using QualaZo.Plugins.AlprAnalysisReports.Client.Helpers;

    /// <summary>
    /// Converts image bytes into an image source.
    /// </summary>
    public sealed class BytesToImageSourceConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            using var bitmap = BitmapHelper.ConvertFromBytesToBitmap(value as byte[] ?? new byte[0]);
            return BitmapHelper.ConvertFromBitmapToSource(bitmap);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
