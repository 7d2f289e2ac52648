/*
 * Converts image data between forms. Raw bytes become a System.Drawing Bitmap, with a blank
 * placeholder when there are no bytes. A Bitmap becomes a WPF BitmapSource built from its locked
 * 32-bit pixel buffer.
 */
namespace QualaZo.Plugins.AlprAnalysisReports.Client.Helpers
{
    using System.IO;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using System.Drawing;
    using System.Drawing.Imaging;

    using Light.GuardClauses;

    using PixelFormat = System.Drawing.Imaging.PixelFormat;

    /// <summary>
    /// Provides helper methods to manage Bitmap.
    /// </summary>
    public static class BitmapHelper
    {
        /// <summary>
        /// Converts the provided <see cref="Bitmap"/> to <see cref="BitmapSource"/>.
        /// </summary>
        /// <param name="bitmap">The bitmap to convert.</param>
        public static BitmapSource ConvertFromBitmapToSource(Bitmap bitmap)
        {
            Check.MustNotBeNull(bitmap, nameof(bitmap));

            var rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Locking as Format32bppArgb gives 4 bytes per pixel, stored in memory as B, G, R, A,
            // which is the layout Bgra32 expects below. Any source format is converted to it.
            BitmapData bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            try
            {
                // Example: a 100 x 50 bitmap gives 100 * 50 * 4 = 20000 bytes. At 32 bits per
                // pixel each row is exactly Width * 4 bytes, so this equals Stride * Height.
                var length = rectangle.Width * rectangle.Height * 4;

                return BitmapSource.Create(
                    bitmap.Width,
                    bitmap.Height,
                    bitmap.HorizontalResolution,
                    bitmap.VerticalResolution,
                    System.Windows.Media.PixelFormats.Bgra32,
                    null,
                    bitmapData.Scan0,
                    length,
                    bitmapData.Stride);
            }
            finally
            {
                // Runs even when BitmapSource.Create throws, so the bitmap is never left locked.
                bitmap.UnlockBits(bitmapData);
            }
        }

        /// <summary>
        /// Converts the provided byte array into bitmap. If the provided array is empty, returns a blank bitmap.
        /// </summary>
        /// <param name="data">The byte array to convert.</param>
        public static Bitmap ConvertFromBytesToBitmap(byte[] data)
        {
            // An empty array yields a 1 x 1 white bitmap instead of reaching the Bitmap
            // constructor. The array must not be null, because Any() throws on null.
            if (!data.Any())
            {
                var bitmap = new Bitmap(1, 1);
                bitmap.SetPixel(0, 0, Color.White);
                return bitmap;
            }

            // The bytes must be in an image format GDI+ can decode; otherwise the Bitmap
            // constructor throws. GDI+ reads the stream for the bitmap's whole life, so it stays
            // open; it holds only managed memory.
            var stream = new MemoryStream(data);
            return new Bitmap(stream);
        }
    }
}
