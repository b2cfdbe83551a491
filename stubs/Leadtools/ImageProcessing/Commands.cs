// Stands in for Leadtools.ImageProcessing's rotate and colour resolution commands, done with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Leadtools.ImageProcessing
{
    [Flags]
    public enum RotateCommandFlags { None = 0, Resize = 1 }

    public enum ColorResolutionCommandMode { InPlace }

    /// <summary>
    /// Turns an image clockwise by quarter turns (the angle is in hundredths of a degree); the canvas always
    /// takes the turned size, so no corner needs the fill colour.
    /// </summary>
    public class RotateCommand
    {
        public RotateCommand(int angle, RotateCommandFlags flags, RasterColor fillColor)
        {
            Angle = angle;
            Flags = flags;
            FillColor = fillColor;
        }

        public int Angle { get; set; }
        public RotateCommandFlags Flags { get; set; }
        public RasterColor FillColor { get; set; }

        public void Run(IRasterImage image)
        {
            int degrees = ((Angle / 100) % 360 + 360) % 360;
            if (degrees % 90 != 0) throw new NotSupportedException("Only quarter turns are supported.");
            RotateFlipType turn = degrees == 90 ? RotateFlipType.Rotate90FlipNone
                : degrees == 180 ? RotateFlipType.Rotate180FlipNone
                : degrees == 270 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone;
            RasterImage.From(image).Bitmap.RotateFlip(turn);
        }
    }

    /// <summary>
    /// Redraws the image at a depth Windows Forms paints smoothly: 24 bit colour, whatever depth is asked for.
    /// </summary>
    public class ColorResolutionCommand
    {
        public int BitsPerPixel { get; set; }
        public RasterDitheringMethod DitheringMethod { get; set; }
        public ColorResolutionCommandMode Mode { get; set; }

        public void Run(IRasterImage image)
        {
            RasterImage raster = RasterImage.From(image);
            Bitmap source = raster.Bitmap;
            Bitmap converted = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb);
            converted.SetResolution(source.HorizontalResolution, source.VerticalResolution);
            using (Graphics g = Graphics.FromImage(converted))
            {
                g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height));
            }
            raster.Bitmap = converted;
        }
    }
}
