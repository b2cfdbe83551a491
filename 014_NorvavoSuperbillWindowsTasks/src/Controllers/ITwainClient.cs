/*
 * Read-only TWAIN scan settings: source, image format, page, side, brightness, contrast and feeder
 * use.
 */
namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public interface ITwainClient
    {
        string AcquireSourceName { get; }
        int BitDepth { get; }
        int PageSize { get; }
        int PixelType { get; }
        float Resolution { get; }
        int ScanningSide { get; }
        int Brightness { get; }
        int Contrast { get; }
        bool FeederEnabled { get; }
    }
}
