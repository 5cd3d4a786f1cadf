// Stand-in for the phone host: the bitmap types and JPEG helpers that the app calls. Decoding,
// resizing and encoding are real JPEG work, handed to SkiaSharp.
using System;
using System.IO;
using System.Windows.Media.Imaging;
using SkiaSharp;

namespace System.Windows.Media
{
    public abstract class ImageSource : DependencyObject
    {
    }

    public abstract class Brush : DependencyObject
    {
    }

    public sealed class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : Media.ImageSource
    {
        internal SKBitmap Bitmap;

        public int PixelWidth
        {
            get { return Bitmap == null ? 0 : Bitmap.Width; }
        }

        public int PixelHeight
        {
            get { return Bitmap == null ? 0 : Bitmap.Height; }
        }

        public void SetSource(Stream streamSource)
        {
            Bitmap = Decode(streamSource);
        }

        internal static SKBitmap Decode(Stream stream)
        {
            SKBitmap bitmap = SKBitmap.Decode(stream);
            if (bitmap == null)
            {
                throw new Exception("The image could not be decoded.");
            }

            return bitmap;
        }
    }

    public sealed class BitmapImage : BitmapSource
    {
    }

    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(BitmapSource source)
        {
            Bitmap = source.Bitmap.Copy();
        }

        internal WriteableBitmap(SKBitmap bitmap)
        {
            Bitmap = bitmap;
        }
    }

    public static class Extensions
    {
        /// <summary>Writes the bitmap as a JPEG of the target size and quality.</summary>
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            using (SKBitmap resized = bitmap.Bitmap.Resize(new SKImageInfo(targetWidth, targetHeight), new SKSamplingOptions(SKFilterMode.Linear)))
            {
                resized.Encode(targetStream, SKEncodedImageFormat.Jpeg, quality);
            }
        }
    }
}

namespace Microsoft.Phone
{
    public static class PictureDecoder
    {
        public static WriteableBitmap DecodeJpeg(Stream source)
        {
            return new WriteableBitmap(BitmapSource.Decode(source));
        }
    }
}
