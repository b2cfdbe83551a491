/*
 * Event delegate that passes a sender and ImageXEventArgs and returns nothing.
 */
namespace Norvavo.Windows.Forms
{
    public delegate void ImageXEventHandler(object sender, ImageXEventArgs args);
}
