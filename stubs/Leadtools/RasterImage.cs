// Stands in for Leadtools' raster image (IRasterImage, RasterImage) and its small value types: a System.Drawing bitmap.
using System;
using System.Drawing;

namespace Leadtools
{
    public interface IRasterImage : IDisposable
    {
        int Width { get; }
        int Height { get; }
        int BitsPerPixel { get; }
        Size ImageSize { get; }
        IRasterImage CloneAll();
    }

    /// <summary>
    /// Holds one page as a Bitmap; image processing commands replace that bitmap in place.
    /// </summary>
    public class RasterImage : IRasterImage
    {
        private Bitmap _bitmap;

        public RasterImage(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        /// <summary>
        /// A copy of another image.
        /// </summary>
        public RasterImage(IRasterImage image)
            : this(From(image.CloneAll()).Bitmap)
        {
        }

        internal Bitmap Bitmap
        {
            get { return _bitmap; }
            set
            {
                if (_bitmap != null && _bitmap != value) _bitmap.Dispose();
                _bitmap = value;
            }
        }

        public int Width { get { return _bitmap.Width; } }
        public int Height { get { return _bitmap.Height; } }
        public int BitsPerPixel { get { return Image.GetPixelFormatSize(_bitmap.PixelFormat); } }
        public Size ImageSize { get { return _bitmap.Size; } }

        /// <summary>
        /// A copy of the same depth.
        /// </summary>
        public IRasterImage CloneAll()
        {
            return new RasterImage(_bitmap.Clone(new Rectangle(Point.Empty, _bitmap.Size), _bitmap.PixelFormat));
        }

        internal static RasterImage From(IRasterImage image)
        {
            RasterImage raster = image as RasterImage;
            if (raster == null) throw new ArgumentException("Not an image of this toolkit.", "image");
            return raster;
        }

        public void Dispose()
        {
            if (_bitmap != null) _bitmap.Dispose();
            _bitmap = null;
        }
    }

    public enum RasterImageFormat { TifLzw, CcittGroup4 }

    public enum RasterRegionCombineMode { Set }

    public enum RasterDitheringMethod { None, Burkes }

    [Flags]
    public enum RasterPaintDisplayModeFlags { None = 0, ScaleToGray = 1 }

    public struct RasterColor
    {
        public Color Color { get; private set; }

        public static RasterColor FromGdiPlusColor(Color color)
        {
            return new RasterColor { Color = color };
        }
    }

    /// <summary>
    /// How a viewer paints: ScaleToGray smooths an image drawn smaller than its size.
    /// </summary>
    public class RasterPaintProperties
    {
        public bool UseDpi { get; set; }
        public int RasterOperation { get; set; }
        public RasterPaintDisplayModeFlags PaintDisplayMode { get; set; }
    }
}
