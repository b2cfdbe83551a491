/*
 * Pairs a LEADTOOLS raster image with a display name; the parameterless constructor leaves no
 * image and an empty name, and the single-argument one names it "Untitled".
 */
using Leadtools;

namespace Norvavo.Windows.Forms
{
    public class ImageInformation
    {
        public ImageInformation()
        {
            Image = null;
            Name = string.Empty;
        }

        public ImageInformation(IRasterImage i, string n)
        {
            Image = i;
            Name = n;
        }

        public ImageInformation(IRasterImage i)
        {
            Image = i;
            Name = "Untitled";
        }

        public IRasterImage Image;
        public string Name;
    }
}
