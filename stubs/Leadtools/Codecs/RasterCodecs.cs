// Stands in for Leadtools.Codecs' RasterCodecs: loads images with System.Drawing and saves them as TIFF.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Leadtools.Codecs
{
    public class RasterCodecs : IDisposable
    {
        /// <summary>
        /// The first page of any image System.Drawing reads; the file is not kept open.
        /// </summary>
        public RasterImage Load(string fileName)
        {
            using (Bitmap bitmap = new Bitmap(fileName))
            {
                return new RasterImage(bitmap.Clone(new Rectangle(Point.Empty, bitmap.Size), bitmap.PixelFormat));
            }
        }

        /// <summary>
        /// Saves a TIFF: CCITT group 4 for a 1 bit image asked for in that format, LZW otherwise. The image keeps
        /// its own depth; bitsPerPixel is not applied.
        /// </summary>
        public void Save(IRasterImage image, string fileName, RasterImageFormat format, int bitsPerPixel)
        {
            Bitmap bitmap = RasterImage.From(image).Bitmap;
            EncoderValue compression = format == RasterImageFormat.CcittGroup4 && bitmap.PixelFormat == PixelFormat.Format1bppIndexed
                ? EncoderValue.CompressionCCITT4 : EncoderValue.CompressionLZW;
            ImageCodecInfo tiff = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Tiff.Guid);
            using (EncoderParameters parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)compression);
                bitmap.Save(fileName, tiff, parameters);
            }
        }

        public void Dispose()
        {
        }
    }
}
